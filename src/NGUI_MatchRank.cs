/*
 * Builds the match ranking panel: it sets its texts, wires its buttons, then asks Php_Match for
 * the ranking and fills the view from the callback. The callback stores the returned time in
 * PlayerMatch.CurMatchTime. It lists every ranked entry in the scroll grid by reusing and cloning
 * one template row. It also fills the CuNeItem grid with the reward tier for the player's rank and
 * tier rewardRank - 1. Quitting goes through a confirm panel that is shown and hidden only by
 * moving it.
 */
using com.js;
using System.Collections.Generic;
using UnityEngine;
public class NGUI_MatchRank : NGUI_Base
{
    private UIGrid ScrollViewGrid;
    /// <summary>
    /// Reward grid whose first child shows the current tier and whose later children show the next
    /// tier, as written by InitCuNeItem.
    /// </summary>
    private UIGrid CuNeItem;
    /// <summary>
    /// Template row already under the scroll grid; it becomes the first rank row, and every further
    /// row is cloned from it.
    /// </summary>
    private GameObject rankItem;
    public Texture aaa;
    private UILabel timeTxt;

    private void Start()
    {
        // The confirm panel starts at (1000, 1000, 1000). Quit moves it to (-24, 0, 0) and No
        // moves it back, so it is only moved and never deactivated.
        base.transform.FindChild("MakeSure").transform.localPosition = new Vector3(1000f, 1000f, 1000f);
        base.transform.FindChild("SureBtn/Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Continue);
        base.transform.FindChild("WinnersBtn/Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Prizes_List);
        base.transform.FindChild("QuitBtn/Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Quit);
        this.ScrollViewGrid = base.transform.FindChild("ScrollView/Grid").GetComponent<UIGrid>();
        this.rankItem = base.transform.FindChild("ScrollView/Grid/Item").gameObject;
        this.CuNeItem = base.transform.FindChild("CuNeItem").GetComponent<UIGrid>();
        base.transform.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match);
        base.transform.FindChild("IntroTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Match_Rank_Desc);
        base.transform.FindChild("RankTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Rank_List);
        this.timeTxt = base.transform.FindChild("TimeTxt").GetComponent<UILabel>();
        this.timeTxt.text = string.Empty;
        base.transform.FindChild("RewardTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Prizes);
        UIEventListener.Get(base.transform.FindChild("CloseBtn").gameObject).onClick = delegate(GameObject o)
        {
            BSingleton<NGUIManager>.Instance.Delete("NGUI_MatchRank");
        };
        // Like Close, Sure only removes this panel and leaves the match state as it is.
        UIEventListener.Get(base.transform.FindChild("SureBtn").gameObject).onClick = delegate(GameObject o)
        {
            BSingleton<NGUIManager>.Instance.Delete("NGUI_MatchRank");
        };
        UIEventListener.Get(base.transform.FindChild("QuitBtn").gameObject).onClick = delegate(GameObject o)
        {
            base.transform.FindChild("MakeSure").transform.localPosition = new Vector3(-24f, 0f, 0f);
        };
        UIEventListener.Get(base.transform.FindChild("WinnersBtn").gameObject).onClick = delegate(GameObject o)
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_MatchReward>("NGUI_MatchReward");
        };
        // Confirming the quit tells Php_Match to leave, resets the player's match state to
        // MatchBtnState.Match, removes this panel and turns the fairy state back on.
        UIEventListener.Get(base.transform.FindChild("MakeSure/Sure").gameObject).onClick = delegate(GameObject o)
        {
            BSingleton<Php_Match>.Instance.QuitMatch();
            BSingleton<PlayerMatch>.Instance.MatchState = (int)MatchBtnState.Match;
            BSingleton<NGUIManager>.Instance.Delete("NGUI_MatchRank");
            BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(true);
        };
        UIEventListener.Get(base.transform.FindChild("MakeSure/No").gameObject).onClick = delegate(GameObject o)
        {
            base.transform.FindChild("MakeSure").transform.localPosition = new Vector3(1000f, 1000f, 1000f);
        };
        // Runs last because the callback uses ScrollViewGrid, rankItem and CuNeItem, which are
        // looked up above.
        this.GetMatchRankInfo();
    }

    private void Update()
    {
    }

    /// <summary>
    /// While CurMatchTime is above zero this shows the match countdown with the match-end text. At
    /// zero or below it shows CurRewardTime with the reward text instead. Both times are formatted
    /// with ':' as the separator.
    /// </summary>
    public void UpdateTimeTxt()
    {
        if (BSingleton<PlayerMatch>.Instance.CurMatchTime > 0f)
        {
            this.timeTxt.text = vp_TimeUtility.TimeToString(BSingleton<PlayerMatch>.Instance.CurMatchTime, true, true, true, false, false, false, ':') + LanguageConst.GetChinese(LanguageConst.Match_MatchEnd);
        }
        else
        {
            this.timeTxt.text = vp_TimeUtility.TimeToString(BSingleton<PlayerMatch>.Instance.CurRewardTime, true, true, true, false, false, false, ':') + LanguageConst.GetChinese(LanguageConst.Match_CanReward);
        }
    }

    private void GetMatchRankInfo()
    {
        // The callback receives the ranking list, a time and the player's rank. The time is stored
        // before the views are built, and the same rank drives both the row highlight and the
        // reward tiers.
        BSingleton<Php_Match>.Instance.GetMatchRankInfo(delegate (List<Php_Match.MatchRankData> list, int time, int rank) {
            BSingleton<PlayerMatch>.Instance.CurMatchTime = time;
            this.InitScrollView(list, rank);
            this.InitCuNeItem(rank);
        });
    }

    /// <summary>
    /// Rank numbers come from list position, not from the data: the entry at index 0 is shown as
    /// rank 1. With an empty list the loop does nothing and the template row keeps its prefab
    /// content.
    /// </summary>
    private void InitScrollView(List<Php_Match.MatchRankData> ranklist, int rank)
    {
        int count = ranklist.Count;
        for (int i = 0; i < count; i++)
        {
            Php_Match.MatchRankData matchRankData = ranklist[i];
            GameObject row;
            if (i == 0)
            {
                row = this.rankItem;
            }
            else
            {
                // Later rows are cloned from the template under the same parent. Every label below
                // is overwritten, so values already written into the template do not carry over
                // into clones.
                row = NGUITools.AddChild(this.rankItem.transform.parent.gameObject, this.rankItem);
            }
            // The row whose 1-based position equals the player's rank gets the other background
            // sprite. For example, rank 3 marks the row at index 2, and a rank of 0 or past the
            // list marks none.
            if (rank == (i + 1))
            {
                row.transform.FindChild("BackGround").GetComponent<UISprite>().spriteName = "liebiaotiao2";
            }
            else
            {
                row.transform.FindChild("BackGround").GetComponent<UISprite>().spriteName = "liebiaotiao1";
            }
            row.transform.FindChild("RankTxt").GetComponent<UILabel>().text = string.Empty + (i + 1);
            row.transform.FindChild("NameTxt").GetComponent<UILabel>().text = matchRankData.f_name;
            row.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.STAGE) + matchRankData.f_stage;
        }
        // Lays out the grid once, after every clone has been added.
        this.ScrollViewGrid.Reposition();
    }

    /// <summary>
    /// Picks two reward tiers from PlayerMatch.GetMatchRewardByRank and writes them into the
    /// CuNeItem children.
    /// </summary>
    private void InitCuNeItem(int rank)
    {
        MatchRewardConfig Cur;
        MatchRewardConfig Next;
        int rewardRank = BSingleton<PlayerMatch>.Instance.GetMatchRewardByRank(rank);
        // -1 means the rank earns no tier. The current slot is blanked, and the next slot shows
        // the last entry of ItemTable.Values.
        if (rewardRank == -1)
        {
            Cur = null;
            Next = BSingleton<MatchRewardConfigMgr>.Instance.ItemTable.Values[BSingleton<MatchRewardConfigMgr>.Instance.ItemTable.Values.Count - 1];
        }
        else
        {
            Cur = BSingleton<MatchRewardConfigMgr>.Instance.GetConfig((uint)rewardRank);
            // Tier 1 has no lower-numbered tier, so both slots show tier 1. Otherwise, for
            // example, tier 3 shows tier 3 as current and tier 2 as next.
            if (rewardRank == 1)
            {
                Next = Cur;
            }
            else
            {
                Next = BSingleton<MatchRewardConfigMgr>.Instance.GetConfig((uint)(rewardRank - 1));
            }
        }
        List<Transform> childList = this.CuNeItem.GetChildList();
        int count = childList.Count;
        for (int i = 0; i < count; i++)
        {
            Transform row = childList[i];
            // Only the first child shows the current tier; its title is set even when its other
            // labels are blanked.
            if (i == 0)
            {
                if (Cur != null)
                {
                    row.FindChild("Diamond/Label").GetComponent<UILabel>().text = Cur.Diamond + " " + LanguageConst.GetChinese(LanguageConst.DIAMONDS);
                    row.FindChild("WeaponPoint/Label").GetComponent<UILabel>().text = Cur.Weapon + " " + LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade);
                    row.FindChild("MatchPoint/Label").GetComponent<UILabel>().text = string.Empty;
                    // A tier covering one rank reads "Rank 5"; one covering 4 to 10 reads "Rank 4
                    // - Rank 10", using the localized Rank text.
                    if (Cur.StartRank == Cur.EndRank)
                    {
                        row.FindChild("RankTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Rank) + " " + Cur.EndRank;
                    }
                    else
                    {
                        row.FindChild("RankTxt").GetComponent<UILabel>().text = string.Concat(new object[] { LanguageConst.GetChinese(LanguageConst.Rank), " ", Cur.StartRank, " - ", LanguageConst.GetChinese(LanguageConst.Rank), " ", Cur.EndRank });
                    }
                }
                else
                {
                    row.FindChild("Diamond/Label").GetComponent<UILabel>().text = string.Empty;
                    row.FindChild("WeaponPoint/Label").GetComponent<UILabel>().text = string.Empty;
                    row.FindChild("MatchPoint/Label").GetComponent<UILabel>().text = string.Empty;
                    row.FindChild("RankTxt").GetComponent<UILabel>().text = string.Empty;
                }
                row.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Cur_Reward);
            }
            else
            {
                // Every child after the first shows the next tier with the same layout, and is
                // blanked only when Next is null.
                if (Next != null)
                {
                    row.FindChild("Diamond/Label").GetComponent<UILabel>().text = Next.Diamond + " " + LanguageConst.GetChinese(LanguageConst.DIAMONDS);
                    row.FindChild("WeaponPoint/Label").GetComponent<UILabel>().text = Next.Weapon + " " + LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade);
                    row.FindChild("MatchPoint/Label").GetComponent<UILabel>().text = string.Empty;
                    if (Next.StartRank == Next.EndRank)
                    {
                        row.FindChild("RankTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Rank) + " " + Next.EndRank;
                    }
                    else
                    {
                        row.FindChild("RankTxt").GetComponent<UILabel>().text = string.Concat(new object[] { LanguageConst.GetChinese(LanguageConst.Rank), " ", Next.StartRank, " - ", LanguageConst.GetChinese(LanguageConst.Rank), " ", Next.EndRank });
                    }
                }
                else
                {
                    row.FindChild("Diamond/Label").GetComponent<UILabel>().text = string.Empty;
                    row.FindChild("WeaponPoint/Label").GetComponent<UILabel>().text = string.Empty;
                    row.FindChild("MatchPoint/Label").GetComponent<UILabel>().text = string.Empty;
                    row.FindChild("RankTxt").GetComponent<UILabel>().text = string.Empty;
                }
                row.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Next_Reward);
            }
        }
    }
}
