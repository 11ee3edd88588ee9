/// <summary>
/// A config row with one key column; the managers store or group rows by this key.
/// </summary>
public interface ITabItemWith1Key<TKey>
{
    TKey GetKey1();
}
