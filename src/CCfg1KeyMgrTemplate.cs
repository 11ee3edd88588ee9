using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton manager of a config table with one unique key per row. Rows are kept in ItemTable
/// in ascending key order, so ItemTable.Values[i] can be indexed.
/// </summary>
public class CCfg1KeyMgrTemplate<TMgr, TKey, TItem> : BSingleton<TMgr>
    where TMgr : new()
    where TItem : class, ITabItem, ITabItemWith1Key<TKey>, new()
{
    private SortedList<TKey, TItem> itemTable = CreateTable();

    public SortedList<TKey, TItem> ItemTable
    {
        get { return itemTable; }
    }

    /// <summary>
    /// Reads every row of the table; a later row with the same key replaces the earlier one.
    /// Calling it again replaces the whole table.
    /// </summary>
    public void Init(TextAsset textAsset)
    {
        itemTable = CreateTable();
        TabFile tf = new TabFile(textAsset.name, textAsset.text);
        while (tf.Next())
        {
            TItem item = new TItem();
            if (!item.ReadItem(tf))
                continue;
            TKey key = item.GetKey1();
            itemTable[key] = item;
        }
    }

    /// <summary>
    /// The row with that key, or null when the table has none.
    /// </summary>
    public TItem GetConfig(TKey key)
    {
        TItem item;
        if (itemTable.TryGetValue(key, out item))
            return item;
        return null;
    }

    /// <summary>
    /// String keys compare ordinally so the order does not depend on the culture.
    /// </summary>
    private static SortedList<TKey, TItem> CreateTable()
    {
        if (typeof(TKey) == typeof(string))
            return new SortedList<TKey, TItem>((IComparer<TKey>)(object)System.StringComparer.Ordinal);
        return new SortedList<TKey, TItem>();
    }
}
