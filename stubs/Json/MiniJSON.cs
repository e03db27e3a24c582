// Stand-in for MiniJSON's encoder: Hashtable / ArrayList / string / number / bool / null trees to JSON text, handed on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static string jsonEncode(object json)
	{
		return JsonSerializer.Serialize(json, options);
	}
}
