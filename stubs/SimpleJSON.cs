// Replacement for the SimpleJSON library's nodes: reads from base64 the binary form that the
// project's JSONBinaryTag tags, and answers the lookups the audio scripts make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] => null;
        public virtual string Value => "";

        public JSONClass AsObject => this as JSONClass;
        public int AsInt => int.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var number) ? number : (int)AsFloat;
        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : 0f;
        public bool AsBool => bool.TryParse(Value, out var flag) ? flag : !string.IsNullOrEmpty(Value);

        public static implicit operator string(JSONNode node) => node?.Value;

        public static JSONNode LoadFromBase64(string base64)
        {
            using (var reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(base64))))
                return Deserialize(reader);
        }

        private static JSONNode Deserialize(BinaryReader reader)
        {
            var tag = (JSONBinaryTag)reader.ReadByte();
            switch (tag)
            {
                case JSONBinaryTag.Array:
                    var array = new JSONArray();
                    for (var count = reader.ReadInt32(); count > 0; count--)
                        array.Items.Add(Deserialize(reader));
                    return array;
                case JSONBinaryTag.Class:
                    var node = new JSONClass();
                    for (var count = reader.ReadInt32(); count > 0; count--)
                    {
                        var key = reader.ReadString();
                        node.Items[key] = Deserialize(reader);
                    }
                    return node;
                case JSONBinaryTag.Value:
                    return new JSONData(reader.ReadString());
                case JSONBinaryTag.IntValue:
                    return new JSONData(reader.ReadInt32().ToString(CultureInfo.InvariantCulture));
                case JSONBinaryTag.DoubleValue:
                    return new JSONData(reader.ReadDouble().ToString(CultureInfo.InvariantCulture));
                case JSONBinaryTag.BoolValue:
                    return new JSONData(reader.ReadBoolean().ToString());
                case JSONBinaryTag.FloatValue:
                    return new JSONData(reader.ReadSingle().ToString(CultureInfo.InvariantCulture));
                default:
                    throw new FormatException("Unknown binary JSON tag " + tag);
            }
        }
    }

    public class JSONClass : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> Items = new Dictionary<string, JSONNode>();

        /// <summary>
        /// A missing key gives null in this stub, unlike SimpleJSON's JSONClass, which returns a
        /// placeholder node that adds the entry when it is assigned to.
        /// </summary>
        public override JSONNode this[string key] => Items.TryGetValue(key, out var node) ? node : null;
    }

    /// <summary>
    /// There is no int indexer or Count here, as SimpleJSON's JSONArray has, so scripts cannot read
    /// array elements through this stub.
    /// </summary>
    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> Items = new List<JSONNode>();
    }

    public class JSONData : JSONNode
    {
        private readonly string _value;

        public JSONData(string value)
        {
            _value = value;
        }

        public override string Value => _value;
    }
}
