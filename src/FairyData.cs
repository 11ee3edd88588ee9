/*
 * Tracks one fairy's cooldown and active duration as two independent per-second countdowns.
 * StartSkill arms a vp_Timer handle for each positive time, and each tick rewrites CdTime or
 * DurationTime with the time left and then raises the matching callback with the fairy ID. After a
 * full run both counters sit at 0, so a caller sets them again before the next StartSkill.
 */
using UnityEngine;

public class FairyData
{
    public uint FairyId;
    public string Type;
    public float CdTime;
    public float DurationTime;
    private vp_Timer.Handle coolDownTimer;
    private vp_Timer.Handle durationTimer;

    public System.Action<uint> CoolDownCallback;
    public System.Action<uint> DurationCallback;

    public FairyData(uint id, string type)
    {
        this.FairyId = id;
        this.Type = type;
    }

    public void StartSkill()
    {
        if (this.coolDownTimer == null)
        {
            this.coolDownTimer = new vp_Timer.Handle();
        }

        if (this.durationTimer == null)
        {
            this.durationTimer = new vp_Timer.Handle();
        }

        float coolDownTime = this.CdTime;
        float durationTime = this.DurationTime;

        if (coolDownTime > 0)
        {
            // The starting total is boxed as the tick argument, so time left is always that total
            // minus the handle's elapsed Duration, e.g. 30 with 12 elapsed gives 18.
            vp_Timer.In(1, this.coolDown, coolDownTime, -1, this.coolDownTimer);
        }
        if (durationTime > 0)
        {
            vp_Timer.In(1, this.updateDuration, durationTime, -1, this.durationTimer);
        }
    }

    private void coolDown(object coolDownTime)
    {
        float totalCoolDownTime = (float)coolDownTime;
        float leftCoolDownTime = totalCoolDownTime - this.coolDownTimer.Duration;
        this.CdTime = leftCoolDownTime;
        // Overshoot is clamped to 0 and the timer stopped, and the callback still fires on this
        // last tick.
        if (leftCoolDownTime <= 0)
        {
            this.CdTime = 0;
            this.coolDownTimer.CancelAll();
        }

        if (this.CoolDownCallback != null)
        {
            this.CoolDownCallback(this.FairyId);
        }
    }
    private void updateDuration(object durationTime)
    {
        float totalDurationTime = (float)durationTime;
        float leftDurationTime = totalDurationTime - this.durationTimer.Duration;
        this.DurationTime = leftDurationTime;
        if (leftDurationTime <= 0)
        {
            this.DurationTime = 0;
            this.durationTimer.CancelAll();
        }

        if (this.DurationCallback != null)
        {
            this.DurationCallback(this.FairyId);
        }
    }
}
