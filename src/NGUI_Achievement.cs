/*
 * Shows the player's achievement list: one item per AchievementData is cloned from the
 * AchievementItem prefab into a grid, and each item shows star level, goal text, progress and
 * reward, with its reward button enabled once progress reaches the current goal. An item's
 * position in items matches its index into achievementList, which GetReward and UpdateItem rely
 * on. The Point object is hidden on open and shown whenever an item can be claimed. Closing
 * refreshes the items, deletes the panel through NGUIManager and restores the main screen's fairy
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using W3b.Sine;

public class NGUI_Achievement : NGUI_Base
{
		private Transform grid_List;
		private UILabel diamondNumTxt;
		/// <summary>
		/// Set to true when any item is claimable during an update; nothing here sets it back to
		/// false.
		/// </summary>
		public bool have;
		/// <summary>
		/// Found by name in the whole scene at Start, not under this panel.
		/// </summary>
		public GameObject point;

		private List<GameObject> items = new List<GameObject>();
		private List<AchievementData> achievementList;

		private void Start ()
		{
				point = GameObject.Find ("Point");

				if (point != null) {
						point.SetActive (false);
				}

				grid_List = transform.FindChild ("Scroll View/Grid");
				diamondNumTxt = transform.FindChild ("diamondNum").GetComponent<UILabel> ();

				//close btn
				UIEventListener.Get (transform.FindChild ("Btn_Return").gameObject).onClick = 
						(GameObject o) => {

								if (point != null) {
										point.SetActive (false);
								}

								// The refresh runs after Point is hidden, so UpdateItem shows
								// Point again if any reward is still claimable.
								UpdateItems ();
								BSingleton<NGUIManager>.Instance.Delete ("NGUI_Achievement");

								BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState (true);
				};

				InitAchievementList ();


				UpdateDiamond (BSingleton<PlayerData>.Instance.PlayerDiamond);
		}

		private void Update ()
		{
		}

		public void UpdateDiamond (BigNum diamond)
		{
				diamondNumTxt.text = BigMathTool.GetBigNumDes (diamond);
		}

		private void InitAchievementList ()
		{
				achievementList = BSingleton<PlayerAchievement>.Instance.AchievementList;
				if (achievementList == null) {
						return;
				}
				int len = achievementList.Count;
				// LoadNGUIItem calls back before returning, so all items exist before Reposition
				// and UpdateItems below run.
				BSingleton<NGUILoader>.Instance.LoadNGUIItem ("AchievementItem", (perfab) => {
						for (int index = 0; index < len; index++) {
								GameObject item = GameObject.Instantiate (perfab) as GameObject;
								// UpdateItem passes this name to AchievementIconLoadByName, so
								// item 0 shows the icon named AchievementItem0.
								item.name = "AchievementItem" + index;
								item.transform.parent = grid_List;
								item.transform.localPosition = Vector3.zero;
								item.transform.localScale = Vector3.one;
								UIEventListener.Get (item.transform.FindChild ("rewardBtn").gameObject).onClick = GetReward;
								items.Add (item);

						}
				});
				grid_List.GetComponent<UIGrid> ().Reposition ();

				UpdateItems ();
		}

		private void GetReward (GameObject obj)
		{
				// The button's parent is the item root, so its position in items is the
				// achievementList index; the third item's button gives 2.
				int index = items.IndexOf (obj.transform.parent.gameObject);

				AchievementData data = achievementList [index];
				BSingleton<PlayerAchievement>.Instance.GetAchievementReward (data.Id);
				// Only the clicked item is refreshed after claiming, then the diamond label.
				UpdateItem (obj.transform.parent.gameObject, index);
				UpdateDiamond (BSingleton<PlayerData>.Instance.PlayerDiamond);

		}

		public void UpdateItems ()
		{
				for (int index = 0; index < items.Count; index++) {
						GameObject item = items [index];
						UpdateItem (item, index);
				}
		}

		private void UpdateItem (GameObject item, int index)
		{
				AchievementData data = achievementList [index];
				if (data == null) {
						Log.Error ("AchievementData is null");
						return;
				}
				AchievementConfig config = BSingleton<AchievementConfigMgr>.Instance.GetConfig (data.Id);
				Transform star = item.transform.FindChild ("star");
				// CurLevel is also the index into Goal and Reward, so level 2 makes the third goal
				// the next target.
				star.GetComponent<UILabel> ().text = chageStarToStr ((int)data.CurLevel);
				Transform content = item.transform.FindChild ("content");
				Transform progressTxt = item.transform.FindChild ("progressTxt");
				Transform rewardNum = item.transform.FindChild ("rewardNum");
				UIButton btn = item.transform.FindChild ("rewardBtn").GetComponent<UIButton> ();
				UITexture texture = item.transform.FindChild ("Texture").GetComponent<UITexture> ();
				texture.mainTexture = BSingleton<LoaderControlRes>.Instance.AchievementIconLoadByName (item.transform.name);
				BigNum goal;
				uint reward;
				BigNum curGoal = BSingleton<PlayerAchievement>.Instance.GetStatisticsDataInfo (config.Type);

        // With three goals, CurLevel 0 to 2 shows that goal as the target; CurLevel 3 takes the
        // else branch, showing the last goal and last reward with the button disabled.
        if (data.CurLevel < config.Goal.Length) {
						goal = BigMathTool.StringToBigNum (config.Goal [data.CurLevel], true);
						reward = config.Reward [data.CurLevel];
						Utils.ButtonEnable (btn, Utils.IsEnough (goal, curGoal));

						if (Utils.IsEnough (goal, curGoal)) {
								have = true;
								if (point != null) {
										point.SetActive (true);
								}
						}
				} else {
						//mean:the data already done
						goal = BigMathTool.StringToBigNum (config.Goal [config.Goal.Length - 1], true);
						reward = config.Reward [config.Reward.Length - 1];
						Utils.ButtonEnable (btn, false);


				}

				content.GetComponent<UILabel> ().text = LanguageConst.ChangeString (LanguageConst.GetChinese (config.Type),BigMathTool.GetBigNumDes (goal), string.Empty);
				progressTxt.GetComponent<UILabel> ().text = BigMathTool.GetBigNumDes (curGoal) + "/" + BigMathTool.GetBigNumDes (goal);

				// Past the last reward index the reward label keeps its previous text.
				if (data.CurLevel > config.Reward.Length - 1) {
						return;
				}
				rewardNum.GetComponent<UILabel> ().text = config.Reward [data.CurLevel].ToString ();

		}

		/// <summary>
		/// Maps 1 to 5 to that many "s" characters; any other value gives an empty string.
		/// </summary>
		private string chageStarToStr (int star)
		{
				switch (star) {
				case 1:
						return "s";
				case 2:
						return "ss";
				case 3:
						return "sss";
				case 4:
						return "ssss";
				case 5:
						return "sssss";
				default:
						return string.Empty;
				}
		}
}
