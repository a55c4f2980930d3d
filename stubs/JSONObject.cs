// Stand-in for the JSONObject parser plug-in: the members that INABPurchase calls, handing the parsing on
// to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;
	/// <summary>The entries of an array; empty for anything else.</summary>
	public List<JSONObject> list;

	public JSONObject (string json) : this (JsonDocument.Parse (json).RootElement.Clone ()) {}

	JSONObject (JsonElement element)
	{
		this.element = element;
		list = element.ValueKind == JsonValueKind.Array ? element.EnumerateArray ().Select (e => new JSONObject (e)).ToList () : new List<JSONObject> ();
	}

	/// <summary>An object's values as text (a string unquoted, anything else as it is written); null for what is not an object.</summary>
	public Dictionary<string, string> ToDictionary ()
	{
		if (element.ValueKind != JsonValueKind.Object)
		{
			return null;
		}
		return element.EnumerateObject ().ToDictionary (p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString () : p.Value.GetRawText ());
	}

	public override string ToString ()
	{
		return element.GetRawText ();
	}
}
