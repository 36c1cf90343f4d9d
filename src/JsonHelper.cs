using System.Collections;
using System.Text.Json;

/// <summary>
/// Decodes the JSON text of the data files: objects become Hashtable, arrays ArrayList, numbers
/// double (a whole number prints without ".0", so the parsers' int.Parse(x.ToString()) works),
/// strings string, true/false bool and null null.
/// </summary>
public static class JsonHelper {

	public static object JsonDecode(string json) {
		using (JsonDocument doc = JsonDocument.Parse(json)) {
			return ToObject(doc.RootElement);
		}
	}

	static object ToObject(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) {
				table[p.Name] = ToObject(p.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) {
				list.Add(ToObject(item));
			}
			return list;
		case JsonValueKind.Number:
			return e.GetDouble();
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
