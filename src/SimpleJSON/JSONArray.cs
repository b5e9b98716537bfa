/*
 * Holds an ordered list of JSON nodes. Keyed access ignores the key: writes append and reads
 * return a lazy placeholder, and out-of-range indexes behave the same way, so index writes never
 * throw. Text output is built by string concatenation, and binary output writes a tag, a count and
 * then each child in order.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private List<JSONNode> m_List = new List<JSONNode> ();

		public override JSONNode this [int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator (this);
				return m_List [aIndex];
			}
			set {
				// Any out-of-range index appends: setting index 10 on a two-item array puts the
				// value at index 2.
				if (aIndex < 0 || aIndex >= m_List.Count)
					m_List.Add (value);
				else
					m_List [aIndex] = value;
			}
		}

		public override JSONNode this [string aKey] {
			get { return new JSONLazyCreator (this); }
			set { m_List.Add (value); }
		}

		public override int Count {
			get { return m_List.Count; }
		}

		public override void Add (string aKey, JSONNode aItem)
		{
			m_List.Add (aItem);
		}

		public override JSONNode Remove (int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List [aIndex];
			m_List.RemoveAt (aIndex);
			return tmp;
		}

		public override JSONNode Remove (string aKey)
		{
			for (int i =0; i < m_List.Count; i++) {
				// Matches on each element's Value and removes only the first hit.
				if (m_List[i].Value ==aKey) {
					JSONNode tmp = m_List[i];
					m_List.RemoveAt (i);
					return tmp;
				}
			}
			return null;
		}

		public override JSONNode Remove (JSONNode aNode)
		{
			// Returns aNode even when it was not in the list.
			m_List.Remove (aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs {
			get {
				foreach (JSONNode N in m_List)
					yield return N;
			}
		}
		#region IEnumerable

		public IEnumerator GetEnumerator ()
		{
			foreach (JSONNode N in m_List)
				yield return N;
		}

		#endregion IEnumerable


		public override string ToString ()
		{
			string tmp = "[ ";
			foreach (JSONNode node in m_List) {
				// "[ " is two characters long, so a comma is added only from the second element
				// on: [1, 2] prints as "[ 1, 2 ]".
				if (tmp.Length > 2)
					tmp += ", ";
				tmp += node.ToString ();
			}
			tmp += " ]";
			return tmp;
		}

		public override string ToString (string aPrefix)
		{
			string tmp = "[ ";
			foreach (JSONNode node in m_List) {
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += node.ToString (aPrefix + "   ");
			}
			tmp += "\n" + aPrefix + "]";
			return tmp;
		}

		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write ((byte)JSONBinaryTag.Array);
			aWriter.Write (m_List.Count);
			for (int i = 0; i < m_List.Count; i++)
			{
				m_List [i].Serialize (aWriter);
			}
		}
	} // End of JSONArray
}
