/*
 * A paged leaderboard that reuses a fixed set of ten row objects for every page. Start collects
 * Grid/Item0 through Item9, sets the static texts and the player's current gate, requests page 1,
 * and wires the paging and quit buttons. Each reply updates the player's own entry, stores the
 * total page count, and fills the rows, hiding any unused ones. Paging stops at page 1, at page 10
 * and at totalPage.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUI_Rank : MonoBehaviour
{
		/// <summary>
		/// Pages are 1-based, and the rank numbers shown in each row are computed from this value.
		/// </summary>
		private int NowPage = 1;
		/// <summary>
		/// Stays 0 until the first reply arrives, so until then Next is limited only by the
		/// ten-page cap.
		/// </summary>
		private int totalPage;
		private List<Transform> Item =new List<Transform>();
	// Use this for initialization
		void Start ()
		{
			GetItem();
			InitTxt();
			InitMyRank();
			GetRankInfo();
			UIEventListener.Get(transform.FindChild("NextPage").gameObject).onClick = delegate(GameObject p){
				if(NowPage == 10)//最大10页
				{
					return;
				}
				if(totalPage == NowPage)
				{
					return;
				}
				// The page number changes at once, but the rows keep their old content until the
				// reply for the new page arrives.
				NowPage++;
				GetRankInfo();
			};

			UIEventListener.Get(transform.FindChild("LastPage").gameObject).onClick = delegate(GameObject p){
				if(NowPage == 1)
				{
					return;
				}
				NowPage--;
				GetRankInfo();
			};
		UIEventListener.Get(transform.FindChild("QuitBtn").gameObject).onClick = delegate(GameObject p){
				BSingleton<NGUIManager>.Instance.Delete("NGUI_Rank");
			};
		}

		private void GetItem()
		{
			for (int i = 0; i < 10; i++)
			{
				// The order of Item matters: entry i displays the i-th row of whichever page is
				// loaded.
				Transform itemObj = transform.FindChild("Grid/Item"+i);
				Item.Add(itemObj);
			}
		}

		private void InitTxt()
		{
			transform.FindChild("TitleTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Rank_List);
			transform.FindChild("NextPage/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.NextPage);
			transform.FindChild("LastPage/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.LastPage);
		}

		private void InitMyRank()
		{
			transform.FindChild("MyRank/RankTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.MyRank);
			// Shows the local current gate until a reply replaces it with the server's f_stage
			// value.
			transform.FindChild("MyRank/LevelNum").GetComponent<UILabel>().text =  BSingleton<PlayerStage>.Instance.CurGate.ToString();
			transform.FindChild("MyRank/LevelTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.Level);
		}

		private void GetRankInfo()
		{
			// The callback passes the total page count, the player's own entry and this page's
			// rows; a reply for a page left since is dropped.
			int page = NowPage;
			BSingleton<Php_RankList>.Instance.GetRankList(NowPage,10,delegate(int pageCount, LitJson.JsonData data , List<Php_RankList.RankData> rankdata)
			{
				if(page != NowPage)
				{
					return;
				}
				// These casts expect rank to be an int and icon and f_stage to be strings in the
				// JSON reply.
				int rank = (int) data["rank"];
				string icon = (string) data["icon"];
				string stage = (string) data["f_stage"];
				UpdateMyRank(rank,icon,stage);
				totalPage = pageCount;//总页数
				UpdateGrid(rankdata);
			});
		}


		private void UpdateMyRank( int rank, string icon, string stage)
		{
		  transform.FindChild("MyRank/RankNum").GetComponent<UILabel>().text = rank.ToString();
			transform.FindChild("MyRank/Icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.StageIconLoadByName(icon);
		  transform.FindChild("MyRank/LevelNum").GetComponent<UILabel>().text = stage;

		}

		private	void UpdateGrid(List<Php_RankList.RankData> data)
		{
		for(int i =0; i<data.Count; i++)
		{
			Transform itemObj = Item[i];
			itemObj.gameObject.SetActive(true);
			//排名图标
			int rankNum =(NowPage-1) * 10 + i + 1;
			if( rankNum <= 3)
			{
				Utils.GameObjectActive(itemObj.transform.FindChild("RankPic").gameObject, true);
				itemObj.transform.FindChild("Rank").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				Utils.GameObjectActive(itemObj.transform.FindChild("RankPic").gameObject, false);
				itemObj.transform.FindChild("Rank").GetComponent<UILabel>().text = rankNum.ToString();
			}
			//英雄头像
			itemObj.transform.FindChild("Icon").GetComponent<UITexture>().mainTexture =  BSingleton<LoaderControlRes>.Instance.StageIconLoadByName(data[i].f_icon);
			itemObj.transform.FindChild("Name").GetComponent<UILabel>().text = data[i].f_name;
			itemObj.transform.FindChild("LevelNum").GetComponent<UILabel>().text = data[i].f_stage;
			itemObj.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Level);
		}
		// Rows past the reply's count are hidden. For example, 6 results leave Item6 through Item9
		// inactive.
		for(int i = data.Count ;i<10;i++)
		{
			Transform itemObj = Item[i];
			itemObj.gameObject.SetActive(false);
		}
	}


}
