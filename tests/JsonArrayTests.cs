/*
 * Exercises JSONArray's indexers, Add, Remove, ToString and binary Serialize with a minimal node
 * that only carries a string, checking counts, the identity of returned nodes, the text layout and
 * the bytes written.
 */
using System.IO;
using SimpleJSON;
using Xunit;

public class JsonArrayTests
{
	// A node with a text value, for filling the array.
	class Leaf : JSONNode
	{
		string value;
		public Leaf (string value) { this.value = value; }
		public override string Value { get { return value; } set { this.value = value; } }
		public override string ToString () { return value; }
		public override string ToString (string aPrefix) { return value; }
		/// <summary>
		/// Writes the string with BinaryWriter's length prefix, so the serialization test can read
		/// each child back with ReadString.
		/// </summary>
		public override void Serialize (BinaryWriter aWriter) { aWriter.Write (value); }
	}

	[Fact]
	public void KeyedAndOutOfRangeWritesAppendAndReadsGiveALazyPlaceholder ()
	{
		JSONArray array = new JSONArray ();
		// The keyed write appends a at 0. Index 10 is past the end, so b is appended at 1. Add
		// appends c at 2, and index 0 then replaces a with A, for a count of 3.
		array ["any"] = new Leaf ("a");
		array [10] = new Leaf ("b");
		array.Add ("key", new Leaf ("c"));
		array [0] = new Leaf ("A");

		Assert.Equal (3, array.Count);
		Assert.Equal ("b", array [1].Value);
		// Reads by key, past the end or below zero return a lazy placeholder instead of throwing.
		Assert.IsType<JSONLazyCreator> (array ["any"]);
		Assert.IsType<JSONLazyCreator> (array [3]);
		Assert.IsType<JSONLazyCreator> (array [-1]);
		Assert.Equal ("[ A, b, c ]", array.ToString ());
		Assert.Equal ("[ \n   A, \n   b, \n   c\n]", array.ToString (""));
	}

	[Fact]
	public void RemovesByIndexValueOrNode ()
	{
		JSONArray array = new JSONArray ();
		Leaf a = new Leaf ("a"), b = new Leaf ("b"), c = new Leaf ("b");
		array.Add ("", a);
		array.Add ("", b);
		array.Add ("", c);

		Assert.Null (array.Remove (5));
		// Of the two leaves valued "b", the earlier one is removed and returned, so c remains.
		Assert.Same (b, array.Remove ("b"));
		Assert.Null (array.Remove ("x"));
		Assert.Same (a, array.Remove (0));
		Leaf stranger = new Leaf ("z");
		Assert.Same (stranger, array.Remove (stranger));
		Assert.Equal (new JSONNode[] { c }, array.Childs);
	}

	[Fact]
	public void SerializesItsTagCountAndChildren ()
	{
		JSONArray array = new JSONArray ();
		array.Add ("", new Leaf ("x"));
		array.Add ("", new Leaf ("y"));
		MemoryStream stream = new MemoryStream ();
		array.Serialize (new BinaryWriter (stream));

		BinaryReader reader = new BinaryReader (new MemoryStream (stream.ToArray ()));
		// The layout is one tag byte, an Int32 child count, then each child's own bytes, with
		// nothing after them.
		Assert.Equal ((byte)JSONBinaryTag.Array, reader.ReadByte ());
		Assert.Equal (2, reader.ReadInt32 ());
		Assert.Equal ("x", reader.ReadString ());
		Assert.Equal ("y", reader.ReadString ());
		Assert.Equal (stream.Length, reader.BaseStream.Position);
	}
}
