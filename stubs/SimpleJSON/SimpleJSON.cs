// Stand-in for the SimpleJSON parser: not SimpleJSON, only the members that HexakisClient calls, over
// System.Text.Json. A missing key or index reads as an empty node (null string, 0, false).
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement); }
    }

    public class JSONNode
    {
        readonly JsonElement? element;

        public JSONNode(JsonElement? element) { this.element = element; }

        public JSONNode this[string key]
        {
            get { return new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement v) ? v : null); }
        }

        public JSONNode this[int index]
        {
            get { return new JSONNode(element?.ValueKind == JsonValueKind.Array && index < element.Value.GetArrayLength() ? element.Value[index] : null); }
        }

        public string Value
        {
            get
            {
                if (element == null || element.Value.ValueKind == JsonValueKind.Null) return null;
                return element.Value.ValueKind == JsonValueKind.String ? element.Value.GetString() : element.Value.GetRawText();
            }
        }

        /// <summary>
        /// A fractional number such as 2.5 reads as 0 here, as int.TryParse rejects it;
        /// SimpleJSON's AsInt goes through a double and gives 2.
        /// </summary>
        public int AsInt { get { return int.TryParse(Value, out int n) ? n : 0; } }
        public bool AsBool { get { return bool.TryParse(Value, out bool b) && b; } }

        public static explicit operator string(JSONNode node) { return node?.Value; }
        public static bool operator ==(JSONNode node, string text) { return (string)node == text; }
        public static bool operator !=(JSONNode node, string text) { return (string)node != text; }
        public override bool Equals(object other) { return other is string s ? Value == s : ReferenceEquals(this, other); }
        public override int GetHashCode() { return Value?.GetHashCode() ?? 0; }
    }
}
