 
/// <summary>
/// Holds one match reward row keyed by unsigned Id: diamond and match-point amounts, a weapon value
/// and a StartRank and EndRank pair, all read as unsigned integers.
/// </summary>
class MatchRewardConfig : ITabItem, ITabItemWith1Key<uint>
{
	public static readonly string _KEY_Id = "Id";
	public static readonly string _KEY_Diamond = "Diamond";
	public static readonly string _KEY_Weapon = "Weapon";
	public static readonly string _KEY_MatchPoint = "MatchPoint";
	public static readonly string _KEY_StartRank = "StartRank";
	public static readonly string _KEY_EndRank = "EndRank";

	public uint Id { get; private set; }
	public uint Diamond { get; private set; }
	public uint Weapon { get; private set; }
	public uint MatchPoint { get; private set; }
	public uint StartRank { get; private set; }
	public uint EndRank { get; private set; }

	public uint GetKey1() { return Id; }
	/// <summary>
	/// Fills all six columns in one pass and always returns true, whatever the row contains.
	/// </summary>
	public bool ReadItem(TabFile tf)
	{
		Id = tf.Get<uint>(_KEY_Id);
		Diamond = tf.Get<uint>(_KEY_Diamond);
		Weapon = tf.Get<uint>(_KEY_Weapon);
		MatchPoint = tf.Get<uint>(_KEY_MatchPoint);
		StartRank = tf.Get<uint>(_KEY_StartRank);
		EndRank = tf.Get<uint>(_KEY_EndRank);
		return true;
	}
};
