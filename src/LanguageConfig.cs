 
/// <summary>
/// Maps a string ID to its simplified-Chinese text, one row per StringId, read from the StringId
/// and ChineseSimp columns.
/// </summary>
class LanguageConfig : ITabItem, ITabItemWith1Key<string>
{
	public static readonly string _KEY_StringId = "StringId";
	public static readonly string _KEY_ChineseSimp = "ChineseSimp";

	public string StringId { get; private set; }
	public string ChineseSimp { get; private set; }

	public string GetKey1() { return StringId; }
	public bool ReadItem(TabFile tf)
	{
		StringId = tf.Get<string>(_KEY_StringId);
		ChineseSimp = tf.Get<string>(_KEY_ChineseSimp);
		return true;
	}
};
