/*
 * Drives a skill button's active-duration and cooldown display from one vp_Timer handle. Run
 * starts the timer when coolDownTime is positive. Each frame, Update compares durationTime and
 * coolDownTime with elapsed Duration: it counts down the active time, switches once to cooldown,
 * counts down the cooldown, then clears the label and calls Stop. Each phase reports the remaining
 * times to PlayerData.UpdatePlayerSkillDur.
 */
using UnityEngine;

public class PlayerSkillCoolDown : MonoBehaviour 
{
    public float coolDownTime;
    public float durationTime;
    public uint SkillId;
    public UILabel timeTxt;
    public UISlider CoolDownBar;
    int skilindex;
    vp_Timer.Handle timer = new vp_Timer.Handle();
    void Start () 
    {
        if (timeTxt == null)
        {
            timeTxt = transform.FindChild("timer").GetComponent<UILabel>();
        }
        if (CoolDownBar == null)
        {
            CoolDownBar = transform.FindChild("CoolDownMask").GetComponent<UISlider>();
            CoolDownBar.value = 0;
        }
        
        // The skill index is the single digit at the sixth character of the object's name; for
        // "Skill3", that gives 3.
        skilindex = int.Parse(transform.name.Substring(5, 1));
    }

	void Update () 
    {
        if (!timer.Active)
            return;
        // With a zero cooldown, Update does nothing even while the timer runs.
        if (coolDownTime == 0f)
            return;
        // With durationTime 5, coolDownTime 20 and Duration 2, the label shows 3 and the reported
        // cooldown is 18.
        if(durationTime > timer.Duration)
        {
            float time = durationTime - timer.Duration;
            BSingleton<PlayerData>.Instance.UpdatePlayerSkillDur(SkillId, time, coolDownTime - timer.Duration);
            UpdateTimeTxt(time);
        }
        //CDTime 由Duration 变为CD
        else if(durationTime <= timer.Duration && durationTime != 0f)        
        {
            // Zeroing durationTime makes this switch happen once; later frames fall through to the
            // cooldown branch, and the bar starts updating.
            durationTime = 0;
            BSingleton<PlayerData>.Instance.UpdatePlayerSkillDur(SkillId, 0, coolDownTime - timer.Duration);
            UpdateTimeTxt(0);
        }
        else if(coolDownTime >= timer.Duration)
        {
            float time = coolDownTime - timer.Duration;
            BSingleton<PlayerData>.Instance.UpdatePlayerSkillDur(SkillId, 0, coolDownTime - timer.Duration);
            UpdateTimeTxt(time);
        }
        //CD结束重置CD时间；
        else
        {
            BSingleton<PlayerData>.Instance.UpdatePlayerSkillDur(SkillId, 0, 0);
            timeTxt.text = string.Empty;
            Stop();
        }
    }
    void UpdateTimeTxt(float time)
    {
        timeTxt.text = vp_TimeUtility.TimeToString(time, false, true, true, false, false, false, ':');
        SkillData skill = BSingleton<PlayerData>.Instance.Skills[skilindex];
        if(durationTime <= 0)
        {
            // The bar shows the remaining share of the full cooldown to three decimals, so 7 of 20
            // gives 0.350; it stays unchanged during the active phase.
            CoolDownBar.value = float.Parse((time / skill.SkillCoolDownTime).ToString("0.000"));
        }
    }

    public void Run(SkillData skilldate)
    {
        {
            // A zero cooldown resets any running timer instead of starting one; otherwise the timer
            // starts again from the remaining times it was given.
            if (coolDownTime <= 0f)
            {
                if (timer.Active)
                {
                    BSingleton<PlayerData>.Instance.UpdatePlayerSkillDur(SkillId, 0, 0);
                    Stop();
                    timeTxt.text = string.Empty;
                }
                return;
            }
            else
            {
                // The bar starts from the remaining CdTime share of the skill's full cooldown.
                CoolDownBar.value = skilldate.CdTime / skilldate.SkillCoolDownTime;
                vp_Timer.Start(timer);
            }
        }
    }
    public void Stop()
    {
        CoolDownBar.value = 0;
        // Stop re-enables the button before cancelling the timer.
        Utils.ButtonEnable(gameObject.GetComponent<UIButton>(), true);
        timer.Cancel();        
    }
}
