// Stand-in for the SimpleJSON library: JSON.Parse and JSONNode with the members the game calls, handing the
// parsing on to System.Text.Json. A missing key, an index out of range or a JSON null equals null; text that is
// not JSON parses to a plain value whose Count is 0.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                return new JSONNode(JsonSerializer.Deserialize<JsonElement>(aJSON));
            }
            catch (JsonException)
            {
                return new JSONNode(JsonSerializer.SerializeToElement(aJSON));
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        private bool IsNull => element.ValueKind == JsonValueKind.Undefined || element.ValueKind == JsonValueKind.Null;

        public int Count => element.ValueKind switch
        {
            JsonValueKind.Array => element.GetArrayLength(),
            JsonValueKind.Object => System.Linq.Enumerable.Count(element.EnumerateObject()),
            _ => 0,
        };

        /// <summary>
        /// Read-only in this stub: every node wraps a fixed JsonElement, unlike SimpleJSON, whose
        /// indexers can also set values.
        /// </summary>
        public JSONNode this[string aKey] =>
            new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement v) ? v : default);

        public JSONNode this[int aIndex] =>
            new JSONNode(element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? element[aIndex] : default);

        public string Value => element.ValueKind switch
        {
            JsonValueKind.String => element.GetString(),
            JsonValueKind.Undefined or JsonValueKind.Null => null,
            _ => element.GetRawText(),
        };

        public double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        public static implicit operator string(JSONNode d) => d?.Value;
        public static implicit operator int(JSONNode d) => d == null ? 0 : (int)d.AsDouble;
        public static implicit operator float(JSONNode d) => d == null ? 0 : (float)d.AsDouble;

        public static bool operator ==(JSONNode a, object b) => b == null ? ReferenceEquals(a, null) || a.IsNull : ReferenceEquals(a, b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => element.GetHashCode();

        public override string ToString() => IsNull && element.ValueKind == JsonValueKind.Undefined ? "" : element.GetRawText();
    }
}
