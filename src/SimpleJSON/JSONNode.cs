/*
 * The base of every JSON node. Each member is a no-op default that a node kind overrides; a lazy
 * creator stands for a child that does not exist yet, and the binary tag opens each node's bytes.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1
	}

	public class JSONNode
	{
		public virtual JSONNode this [int aIndex] { get { return null; } set { } }

		public virtual JSONNode this [string aKey] { get { return null; } set { } }

		public virtual string Value { get { return ""; } set { } }

		public virtual int Count { get { return 0; } }

		public virtual void Add (string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove (string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove (int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove (JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Childs {
			get { yield break; }
		}

		public override string ToString ()
		{
			return "JSONNode";
		}

		public virtual string ToString (string aPrefix)
		{
			return "JSONNode";
		}

		public virtual void Serialize (BinaryWriter aWriter)
		{
		}
	} // End of JSONNode

	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node = null;

		public JSONLazyCreator (JSONNode aNode)
		{
			m_Node = aNode;
		}
	} // End of JSONLazyCreator
}
