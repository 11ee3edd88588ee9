// Stand-in for the billing SDK's SFJSONObject, written for this project's host from the game's
// callers (showFirstCost.PayResult). Part of the billing stand-in, which never grants a purchase:
// this class only reads the text it is given.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class SFJSONObject
{
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    /// <summary>Reads a flat JSON object; invalid JSON throws ArgumentException.</summary>
    public SFJSONObject(string json)
    {
        if (json == null)
            throw new ArgumentNullException("json");
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("SFJSONObject: not a JSON object: " + json);
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    JsonElement v = p.Value;
                    if (v.ValueKind == JsonValueKind.String)
                        values[p.Name] = v.GetString();
                    else if (v.ValueKind == JsonValueKind.Null)
                        values[p.Name] = null;
                    else
                        values[p.Name] = v.GetRawText();
                }
            }
        }
        catch (JsonException e)
        {
            throw new ArgumentException("SFJSONObject: invalid JSON: " + json, e);
        }
    }

    /// <summary>The value of a top-level key as a string (numbers and objects as their JSON text), or null.</summary>
    public object get(string key)
    {
        string v;
        if (key != null && values.TryGetValue(key, out v))
            return v;
        return null;
    }
}
