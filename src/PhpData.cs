using LitJson;

/// <summary>
/// One reply of the PHP server: phpData is the parsed JSON body, or null when the request failed.
/// </summary>
public class PhpData
{
	public JsonData phpData;
}
