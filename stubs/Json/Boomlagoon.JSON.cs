// Stand-in for the Boomlagoon.JSON reader: the few members the scripts call, parsing handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly JsonElement element;

		JSONObject(JsonElement element) { this.element = element; }

		// null when the text is not JSON or not an object
		public static JSONObject Parse(string text)
		{
			if (text == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					if (doc.RootElement.ValueKind != JsonValueKind.Object) return null;
					return new JSONObject(doc.RootElement.Clone());
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static JSONObject From(JsonElement element) { return new JSONObject(element); }

		public bool ContainsKey(string key) { return element.TryGetProperty(key, out _); }
		public double GetNumber(string key) { return element.GetProperty(key).GetDouble(); }
		public string GetString(string key) { return element.GetProperty(key).GetString(); }
		public JSONArray GetArray(string key) { return new JSONArray(element.GetProperty(key)); }

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			foreach (JsonProperty p in element.EnumerateObject())
				yield return new KeyValuePair<string, JSONValue>(p.Name, new JSONValue(p.Value));
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONArray
	{
		readonly JsonElement element;

		internal JSONArray(JsonElement element) { this.element = element; }

		public int Length { get { return element.GetArrayLength(); } }
		public JSONValue this[int index] { get { return new JSONValue(element[index]); } }
	}

	public class JSONValue
	{
		readonly JsonElement element;

		internal JSONValue(JsonElement element) { this.element = element; }

		public JSONValueType Type
		{
			get
			{
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return JSONValueType.String;
					case JsonValueKind.Number: return JSONValueType.Number;
					case JsonValueKind.Object: return JSONValueType.Object;
					case JsonValueKind.Array: return JSONValueType.Array;
					case JsonValueKind.True:
					case JsonValueKind.False: return JSONValueType.Boolean;
					default: return JSONValueType.Null;
				}
			}
		}

		public JSONObject Obj { get { return element.ValueKind == JsonValueKind.Object ? JSONObject.From(element) : null; } }
	}
}
