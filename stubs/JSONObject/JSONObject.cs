// Stands in for the JSONObject plug-in: parses JSON text through System.Text.Json and exposes
// fields, strings, numbers and lists.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	JsonElement element;
	bool valid;

	public JSONObject(string text)
	{
		try { element = JsonDocument.Parse(text).RootElement; valid = true; }
		catch (JsonException) { valid = false; }
	}

	JSONObject(JsonElement e) { element = e; valid = true; }

	public bool HasField(string name)
	{
		JsonElement e;
		return valid && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out e);
	}

	public JSONObject GetField(string name)
	{
		JsonElement e;
		return HasField(name) && element.TryGetProperty(name, out e) ? new JSONObject(e) : null;
	}

	public string str
	{
		get
		{
			if (!valid) return null;
			return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
		}
	}

	public float n
	{
		get
		{
			double d;
			if (element.ValueKind == JsonValueKind.Number) return (float)element.GetDouble();
			return element.ValueKind == JsonValueKind.String && double.TryParse(element.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (float)d : 0f;
		}
	}

	public List<JSONObject> list
	{
		get
		{
			if (valid && element.ValueKind == JsonValueKind.Array) return element.EnumerateArray().Select(e => new JSONObject(e)).ToList();
			return new List<JSONObject>();
		}
	}
}
