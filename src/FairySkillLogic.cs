/*
 * Shows a fairy reward or skill panel with an icon and a description. RunFairyAward shows a gold
 * or diamond amount for 3 seconds and then hides the panel. RunFairySkill shows a skill with a
 * countdown label refreshed every second; when the countdown reaches zero it hides the panel and
 * tells PlayerFairy to cancel the skill. Both share one timer handle, so DisappearGameObject
 * cancels whichever of them is pending.
 */
using UnityEngine;

public class FairySkillLogic : MonoBehaviour 
{
    private UISprite icon = null;
	private UILabel desc = null;
	private UILabel CoolDownTime = null;

	private vp_Timer.Handle timer = null;

	public float duration;

	private uint skillId;

	// Use this for initialization
	void Start () 
	{
		Init();
	}

	/// <summary>
	/// Both Run methods call Init too, because they may run while the object is still inactive and
	/// Start has not yet run; the null checks keep each lookup to one.
	/// </summary>
	private void Init()
	{
		if(icon == null)
		{
			icon =transform.FindChild("Icon").GetComponent<UISprite>();
		}
		if(desc == null)
		{
			desc =transform.FindChild("DescTxt").GetComponent<UILabel>();
		}
		if(CoolDownTime == null)
		{
			CoolDownTime =transform.FindChild("CoolDownTime").GetComponent<UILabel>();
		}
		if(timer == null)
		{
			timer = new vp_Timer.Handle();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void RunFairyAward(uint id)
	{
		Init();

		FairyConfig config = BSingleton<FairyConfigMgr>.Instance.GetConfig(id);
		W3b.Sine.BigNum num = W3b.Sine.BigNum.Create();
		// Gold is Magnitude times the current gate's monster gold, and diamonds are Magnitude as
		// it stands; any other type returns without showing anything.
		if (config.Type == FairyType.FairyGold.ToString())
		{
			num = config.Magnitude * BSingleton<PlayerStage>.Instance.GetCurMonsterGold(BSingleton<PlayerStage>.Instance.CurGate);
		}
		else if (config.Type == FairyType.FairyDiamond.ToString())
		{
			num = config.Magnitude;
		}
		else
		{
			return;
		}

		duration = 3;
		
		desc.text =  "+"+BigMathTool.GetBigNumDes(num) + LanguageConst.GetChinese(config.Type);

		FairyType type = (FairyType)System.Enum.Parse(typeof(FairyType), config.Type, true);
		if (type == FairyType.FairyGold)
		{
			icon.spriteName = "gold";
		}
		//钻石
		if (type == FairyType.FairyDiamond)
		{
			icon.spriteName = "diamond";
			
		}
		

	
		this.gameObject.SetActive(true);
		vp_Timer.In(duration,DisappearGameObject,timer);
	
	}
	void DisappearGameObject()
	{
		timer.CancelAll();
		this.gameObject.SetActive(false);
	}

	public void RunFairySkill(uint id)
	{
		Init();
		ActiveSkillConfig config = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(id);
		duration = config.ActiveTime;
		string language = BSingleton<LanguageConfigMgr>.Instance.GetConfig(config.SkillDesc).ChineseSimp;
		desc.text = LanguageConst.ChangeString(language, config.BaseValue.ToString(),string.Empty); 

	
		icon.spriteName = Utils.GetPlayerSkillIconNameByType(config.SkillType);

		skillId=id;
		
		this.gameObject.SetActive(true);

		// A countdown still running on the shared handle is cancelled first, so the call straight
		// away shows the full time before the first 1-second tick. The -1 repeats it until it is
		// cancelled.
		timer.CancelAll();
		UpdateCoolDown();
		vp_Timer.In(1, UpdateCoolDown,-1, timer);
	
	}

	void UpdateCoolDown()
	{
		// For example, an ActiveTime of 30 and a handle Duration of 12 show 18. At zero or below,
		// the label shows 0 after the panel hides.
		float remainingTime = duration - timer.Duration;	
		if(remainingTime <=0)
		{
			remainingTime =0;
			DisappearGameObject();
			BSingleton<PlayerFairy>.Instance.TempSkillCancel(skillId);
		}
		CoolDownTime.text = vp_TimeUtility.TimeToString(remainingTime,false,true,true,false,false,false,':');
	}
	
}
