/*
 * Builds the settings panel. Start caches five child buttons, then InitGameSetting localizes their
 * labels and InitToggle binds the music and sound toggles to PlayerSound. A toggle that is on
 * means that channel is off, so the value is inverted both when it is read and when it is written
 * back. The close button deletes the panel. The stats button opens the statistics panel and calls
 * SetFairyState(false) on the main UI.
 */
using UnityEngine;


using LitJson;

public class NGUI_GameSetting : NGUI_Base
{

	private GameObject closeBtn;
	private GameObject musicBtn;
	private GameObject soundBtn;
	private GameObject helpBtn;
	private GameObject statisticalBtn;




	void Start()
	{

		closeBtn = transform.FindChild ( "CloseBtn" ).gameObject;

		musicBtn = transform.FindChild ( "FunctionBtns/MusicBtn" ).gameObject;
		soundBtn = transform.FindChild ( "FunctionBtns/SoundBtn" ).gameObject;
		helpBtn = transform.FindChild ( "FunctionBtns/HelpBtn" ).gameObject;
		statisticalBtn = transform.FindChild ( "FunctionBtns/StatisticalBtn" ).gameObject;

		// This call must come after the lookups above, because it reads the cached button fields.
		InitGameSetting ( );

		UIEventListener.Get ( closeBtn ).onClick = o =>
		   {
			   BSingleton<NGUIManager>.Instance.Delete ( "NGUI_GameSetting" );
		   };

		UIEventListener.Get ( helpBtn ).onClick = o =>
		   {


		   };

		UIEventListener.Get ( statisticalBtn ).onClick = o =>
		  {

			  BSingleton<NGUIManager>.Instance.Add<NGUI_DataStatistical> ( "NGUI_DataStatistical" );


			  BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState ( false );

		  };

	}



	private void InitGameSetting()
	{

		musicBtn.transform.FindChild ( "Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.MUSIC );
		soundBtn.transform.FindChild ( "Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.SOUND );
		helpBtn.transform.FindChild ( "Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.TUTORIAL );
		statisticalBtn.transform.FindChild ( "Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.STATS );

		InitToggle ( );
	}



	void InitToggle()
	{

		UIToggle tog = musicBtn.GetComponent<UIToggle> ( );
		if (tog != null)
		{
			EventDelegate.Add ( tog.onChange, OnMusicChange );
		}

		// This is set after the listener is added, so the assignment may also invoke
		// OnMusicChange, which writes back the same inverted value.
		tog.value = !BSingleton<PlayerSound>.Instance.IsMusic;

		UIToggle tog2 = soundBtn.GetComponent<UIToggle> ( );
		if (tog2 != null)
		{
			EventDelegate.Add ( tog2.onChange, OnSoundChange );
		}

		tog2.value = !BSingleton<PlayerSound>.Instance.IsSound;

	}


	void OnMusicChange()
	{
		UIToggle tog = musicBtn.GetComponent<UIToggle> ( );


		BSingleton<PlayerSound>.Instance.IsMusic = !tog.value;


		// Unlike the sound toggle, the music toggle also tells PlayerSound to apply the new state
		// to the background music right away.
		BSingleton<PlayerSound>.Instance.SetBackMusic ( BSingleton<PlayerSound>.Instance.IsMusic );
	}


	void OnSoundChange()
	{
		UIToggle tog = soundBtn.GetComponent<UIToggle> ( );


		BSingleton<PlayerSound>.Instance.IsSound = !tog.value;
	}




}
