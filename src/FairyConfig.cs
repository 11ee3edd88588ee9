 
/// <summary>
/// Holds one row of fairy power-up data, keyed by its unsigned PowerUpID and filled column by
/// column from a TabFile in ReadItem. The static _KEY_ strings are the column names, so renaming a
/// column in the table means changing the matching constant here.
/// </summary>
class FairyConfig : ITabItem, ITabItemWith1Key<uint>
{
	public static readonly string _KEY_PowerUpID = "PowerUpID";
	public static readonly string _KEY_Type = "Type";
	public static readonly string _KEY_SkillId = "SkillId";
	public static readonly string _KEY_Magnitude = "Magnitude";
	public static readonly string _KEY_PurchaseCost = "PurchaseCost";
	public static readonly string _KEY_ActiveTime = "ActiveTime";
	public static readonly string _KEY_Fairy = "Fairy";
	public static readonly string _KEY_Chance = "Chance";
	public static readonly string _KEY_Movie = "Movie";

	public uint PowerUpID { get; private set; }
	public string Type { get; private set; }
	public uint SkillId { get; private set; }
	public int Magnitude { get; private set; }
	public int PurchaseCost { get; private set; }
	public int ActiveTime { get; private set; }
	public string Fairy { get; private set; }
	public float Chance { get; private set; }
	public string Movie { get; private set; }

	public uint GetKey1() { return PowerUpID; }
	/// <summary>
	/// Reads every column in one pass and always reports success; each value comes straight from
	/// TabFile.Get with no checks of its own.
	/// </summary>
	public bool ReadItem(TabFile tf)
	{
		PowerUpID = tf.Get<uint>(_KEY_PowerUpID);
		Type = tf.Get<string>(_KEY_Type);
		SkillId = tf.Get<uint>(_KEY_SkillId);
		Magnitude = tf.Get<int>(_KEY_Magnitude);
		PurchaseCost = tf.Get<int>(_KEY_PurchaseCost);
		ActiveTime = tf.Get<int>(_KEY_ActiveTime);
		Fairy = tf.Get<string>(_KEY_Fairy);
		Chance = tf.Get<float>(_KEY_Chance);
		Movie = tf.Get<string>(_KEY_Movie);
		return true;
	}
};
