 
/// <summary>
/// Holds one constant setting as a string ConfigId and string Value pair; HeroData looks one up and
/// parses its Value as an integer.
/// </summary>
class ConstConfig : ITabItem, ITabItemWith1Key<string>
{
	public static readonly string _KEY_ConfigId = "ConfigId";
	public static readonly string _KEY_Value = "Value";

	public string ConfigId { get; private set; }
	public string Value { get; private set; }

	public string GetKey1() { return ConfigId; }
	public bool ReadItem(TabFile tf)
	{
		ConfigId = tf.Get<string>(_KEY_ConfigId);
		Value = tf.Get<string>(_KEY_Value);
		return true;
	}
};
