/*
 * Holds one shop row read from a TabFile. ReadItem fills each property from the column named by
 * its matching _KEY_ constant, and GetKey1 returns Id so a keyed manager can index rows by it.
 */
using UnityEngine;

internal class ShopConfig : ITabItem, ITabItemWith1Key<int> {
    public static readonly string _KEY_Id = "Id";
    public static readonly string _KEY_Icon = "Icon";
    public static readonly string _KEY_Name = "Name";
    public static readonly string _KEY_Price = "Price";
    public static readonly string _KEY_Diamond = "Diamond";
    public static readonly string _KEY_Desc = "Desc";

    public int Id { get; private set; }
    public string Icon { get; private set; }
    public string Name { get; private set; }
    public int Price { get; private set; }
    public int Diamond { get; private set; }
    public string Desc { get; private set; }

    public int GetKey1() {
        return Id;
    }

    /// <summary>
    /// Always returns true; each value comes from TabFile.Get with the requested type, so Id, Price
    /// and Diamond are read as int.
    /// </summary>
    public bool ReadItem(TabFile tf) {
        Id = tf.Get<int>(_KEY_Id);
        Icon = tf.Get<string>(_KEY_Icon);
        Name = tf.Get<string>(_KEY_Name);
        Price = tf.Get<int>(_KEY_Price);
        Diamond = tf.Get<int>(_KEY_Diamond);
        Desc = tf.Get<string>(_KEY_Desc);

        return true;
    }
}
