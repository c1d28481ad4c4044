// Stand-in for ZenFulcrum's JSONNode: a JSON value (object, array, string, number, bool, null) with parsing, indexers, conversions and serialisation as the store and window scripts use them.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class JSONNode
    {
        public enum NodeType
        {
            Invalid,
            Null,
            Bool,
            Number,
            String,
            Array,
            Object
        }

        private NodeType type;
        private object value;
        private List<JSONNode> array;
        private Dictionary<string, JSONNode> members;

        public JSONNode(NodeType type = NodeType.Null)
        {
            this.type = type;
            if (type == NodeType.Array)
            {
                array = new List<JSONNode>();
            }
            else if (type == NodeType.Object)
            {
                members = new Dictionary<string, JSONNode>();
            }
        }

        public JSONNode this[int index]
        {
            get { return type == NodeType.Array && index >= 0 && index < array.Count ? array[index] : new JSONNode(NodeType.Invalid); }
            set
            {
                if (type != NodeType.Array)
                {
                    type = NodeType.Array;
                    array = new List<JSONNode>();
                }
                while (array.Count <= index)
                {
                    array.Add(new JSONNode());
                }
                array[index] = value ?? new JSONNode();
            }
        }

        public JSONNode this[string key]
        {
            get { return type == NodeType.Object && members.TryGetValue(key, out JSONNode node) ? node : new JSONNode(NodeType.Invalid); }
            set
            {
                if (type != NodeType.Object)
                {
                    type = NodeType.Object;
                    members = new Dictionary<string, JSONNode>();
                }
                members[key] = value ?? new JSONNode();
            }
        }

        public static implicit operator JSONNode(string value)
        {
            return value == null ? new JSONNode() : new JSONNode(NodeType.String) { value = value };
        }

        public static implicit operator JSONNode(double value)
        {
            return new JSONNode(NodeType.Number) { value = value };
        }

        public static implicit operator JSONNode(int value)
        {
            return new JSONNode(NodeType.Number) { value = (double)value };
        }

        public static implicit operator JSONNode(bool value)
        {
            return new JSONNode(NodeType.Bool) { value = value };
        }

        public static explicit operator string(JSONNode node)
        {
            if (node == null || node.value == null)
            {
                return null;
            }
            return node.value is double d ? d.ToString("R", CultureInfo.InvariantCulture) : node.value is bool b ? (b ? "true" : "false") : (string)node.value;
        }

        public static explicit operator double(JSONNode node)
        {
            if (node == null || node.value == null)
            {
                return 0;
            }
            if (node.value is double d)
            {
                return d;
            }
            if (node.value is bool b)
            {
                return b ? 1 : 0;
            }
            return double.TryParse((string)node.value, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed) ? parsed : 0;
        }

        public static explicit operator int(JSONNode node)
        {
            return (int)(double)node;
        }

        public static explicit operator bool(JSONNode node)
        {
            if (node == null || node.value == null)
            {
                return false;
            }
            return node.value is bool b ? b : node.value is double d ? d != 0 : ((string)node.value).Length > 0;
        }

        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return From(document.RootElement);
            }
        }

        private static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONNode obj = new JSONNode(NodeType.Object);
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj.members[property.Name] = From(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONNode arr = new JSONNode(NodeType.Array);
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        arr.array.Add(From(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return new JSONNode();
            }
        }

        public string AsJSON
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                Write(sb);
                return sb.ToString();
            }
        }

        private void Write(StringBuilder sb)
        {
            switch (type)
            {
                case NodeType.Object:
                    sb.Append('{');
                    bool first = true;
                    foreach (KeyValuePair<string, JSONNode> pair in members)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        sb.Append(JsonSerializer.Serialize(pair.Key)).Append(':');
                        pair.Value.Write(sb);
                    }
                    sb.Append('}');
                    break;
                case NodeType.Array:
                    sb.Append('[');
                    for (int i = 0; i < array.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        array[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                case NodeType.String:
                    sb.Append(JsonSerializer.Serialize((string)value));
                    break;
                case NodeType.Number:
                case NodeType.Bool:
                    sb.Append((string)this);
                    break;
                default:
                    sb.Append("null");
                    break;
            }
        }

        public override string ToString()
        {
            return AsJSON;
        }
    }
}
