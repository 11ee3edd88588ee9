using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton manager of a config table whose key repeats: rows are grouped by key and keep their
/// file order inside a group.
/// </summary>
public class CCfg1GroupMgrTemplate<TMgr, TKey, TItem> : BSingleton<TMgr>
    where TMgr : new()
    where TItem : class, ITabItem, ITabItemWith1Key<TKey>, new()
{
    private Dictionary<TKey, List<TItem>> groupDic = new Dictionary<TKey, List<TItem>>();

    /// <summary>
    /// Reads every row of the table into its key's group. Calling it again replaces the groups.
    /// </summary>
    public void Init(TextAsset textAsset)
    {
        groupDic = new Dictionary<TKey, List<TItem>>();
        TabFile tf = new TabFile(textAsset.name, textAsset.text);
        while (tf.Next())
        {
            TItem item = new TItem();
            if (!item.ReadItem(tf))
                continue;
            TKey key = item.GetKey1();
            List<TItem> group;
            if (!groupDic.TryGetValue(key, out group))
            {
                group = new List<TItem>();
                groupDic.Add(key, group);
            }
            group.Add(item);
        }
    }

    /// <summary>
    /// All rows with that key in file order; an empty list when there are none.
    /// </summary>
    public List<TItem> GetGroup(TKey key)
    {
        List<TItem> group;
        if (groupDic.TryGetValue(key, out group))
            return group;
        return new List<TItem>();
    }
}
