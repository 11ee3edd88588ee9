/*
 * Keeps the player's match state, rank and two countdowns in step with server replies from
 * Php_Match. Init fetches state, rank and reward time, then starts a one-second reward tick that
 * calls Init again once the reward time reaches zero. Sign-up uses its own timer handle, which
 * pushes the remaining seconds into the sign-up panel on each tick until time runs out or sign-up
 * succeeds. Setting MatchState refreshes the main screen's match button. Claiming a reward grants
 * the diamonds, match points and weapon upgrade configured for the current rank.
 */
using UnityEngine;

public class PlayerMatch : BSingleton<PlayerMatch>
{
    public NGUI_MatchSignUp MatchSignUp;

    int matchState;
    int matchRank;
    /// <summary>
    /// Sign-up countdown handle, created on the first StartCountDown; until then SignUpTimeCancel
    /// does nothing.
    /// </summary>
    vp_Timer.Handle timer;
    float signUpTime;
    /// <summary>
    /// Starting seconds of the sign-up countdown; the remaining time is this minus the handle's
    /// elapsed Duration.
    /// </summary>
    float totalTime;
    float curRewardTime;
    vp_Timer.Handle rewardTimer;
    float curMatchTime;

    public void Init()
    {
        BSingleton<Php_Match>.Instance.GetMatchInfo(
                (state, rank, rewardTime) => {
                // State is set before the countdown starts because StartRewardTimeCountDown only
                // runs in the SignUp or MatchAgain states.
                MatchState = state;
                MatchRank = rank;
                CurRewardTime = rewardTime;
                StartRewardTimeCountDown();
            });
    }

    public int MatchRank
    {
        get
        {
            return matchRank;
        }

        set
        {
            matchRank = value;
        }
    }
    public int MatchState
    {
        get
        {
            return matchState;
        }

        set
        {
            matchState = value;
            // The main UI may not exist yet, so the button refresh is skipped rather than failing.
            if(PlayerData.Instance.Ngui_Main)
            {
                PlayerData.Instance.Ngui_Main.MatchBtnState(matchState);
            }
        }
    }
    public float SignUpTime
    {
        get
        {
            return signUpTime;
        }

        set
        {
            signUpTime = value;
            // Negative values clamp to zero, so 60 - 61.3 shows 0 instead of a negative time.
            if (signUpTime < 0)
                signUpTime = 0;
            // The panel is looked up on every set, so a closed panel is skipped and a reopened one
            // gets the current time.
            MatchSignUp = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_MatchSignUp>("NGUI_MatchSignUp");
            if (MatchSignUp) MatchSignUp.UpdateTimeTxt(signUpTime);
        }
    }

    public void StartCountDown(float time)
    {
        if (timer == null)
            timer = new vp_Timer.Handle();
        else if (timer.Active)
        {
            timer.CancelAll();
        }

        totalTime = time;
        // The first tick comes after one second, and the remaining time is worked out from elapsed
        // Duration rather than from a tick count.
        vp_Timer.In(1, UpdateCountDown, -1, this.timer);
    }
    void UpdateCountDown()
    {
        // With totalTime 60 and Duration 12.4, the panel shows 47.6.
        SignUpTime = totalTime - timer.Duration;
        if (SignUpTime <= 0)
        {
            SignUpTimeCancel();
        }
    }
    public void SignUpTimeCancel()
    {
        // Before any countdown has been started, nothing is reset here, MatchState included.
        if(timer != null)
        {
            SignUpTime = 0;
            MatchState = (int)MatchBtnState.Match;
            totalTime = 0;
            if (timer.Active)
            {
                timer.CancelAll();
            }
        }
    }

    public void GetMatchSignUpInfo()
    {
        BSingleton<Php_Match>.Instance.GetMatchSignUpInfo(
            dat =>
            {
                SignUpTime = dat;
                StartCountDown(dat);
            });
    }
    public void PlayerSignUpMatch()
    {
        // Sign-up is only sent while the button is in SignUp state and time remains.
        if(MatchState != (int)MatchBtnState.SignUp)
        {
            return;
        }
        if(SignUpTime <= 0)
        {
            return;
        }
        BSingleton<Php_Match>.Instance.PlayerSignUpMatch(
            dat =>
            {
                if (dat == 1)
                {
                    // SignUpTimeCancel sets the state to Match, so MatchAgain must be assigned
                    // after it.
                    SignUpTimeCancel();
                    MatchState = (int)MatchBtnState.MatchAgain;
                    BSingleton<NGUIManager>.Instance.Delete("NGUI_MatchSignUp");
                }
            });
    }

    public float CurMatchTime
    {
        get
        {
            return curMatchTime;
        }

        set
        {
            curMatchTime = value;
        }
    }
    public float CurRewardTime
    {
        get
        {
            return curRewardTime;
        }

        set
        {
            curRewardTime = value;
        }
    }

    void StartRewardTimeCountDown()
    {
        // Reward time only counts down in the MatchAgain or SignUp states, and a zero or negative
        // time starts no timer.
        if (MatchState != (int)MatchBtnState.MatchAgain && MatchState != (int)MatchBtnState.SignUp)
        {
            return;
        }
        if (CurRewardTime <= 0)
            return;
        if(rewardTimer == null)
        {
            rewardTimer = new vp_Timer.Handle();
        }
        else if (rewardTimer.Active)
        {
            rewardTimer.CancelAll();
        }
        vp_Timer.In(1, UpdateRewardTime, -1, rewardTimer);
    }
    void UpdateRewardTime()
    {
        CurRewardTime--;
        // Match time is decremented alongside reward time and zeroed together with it.
        CurMatchTime--;
        if (CurRewardTime <= 0)
        {
            CurRewardTime = 0;
            CurMatchTime = 0;
            rewardTimer.CancelAll();
            // Init refetches from the server and may restart the countdown with a fresh reward
            // time.
            Init();
        }
        // The rank panel refreshes on every tick, including the one that reaches zero.
        NGUI_MatchRank script = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_MatchRank>("NGUI_MatchRank");
        if (script != null)
        {
            script.UpdateTimeTxt();
        }
    }

    public int GetMatchRewardByRank(int rank)
    {
        int length = BSingleton<MatchRewardConfigMgr>.Instance.ItemTable.Values.Count;
        MatchRewardConfig config;
        // The first config whose inclusive range holds the rank wins; for example, StartRank 4 and
        // EndRank 10 match rank 7, while an unmatched rank returns -1.
        for (var i = 0; i < length; i++)
        {
            config = BSingleton<MatchRewardConfigMgr>.Instance.ItemTable.Values[i];
            if (rank >= config.StartRank && rank <= config.EndRank)
            {
                return (int)config.Id;
            }
        }
        return -1;
    }

    public void RequestMatchReward()
    {
        BSingleton<Php_Match>.Instance.GetMatchReward(dat => {
            // Rewards are only granted locally after the server returns 1.
            if (dat == 1) GetMatahReward();
        });
    }

    void GetMatahReward()
    {
        int id = GetMatchRewardByRank(MatchRank);
        // A rank outside every bracket grants nothing and leaves MatchState unchanged.
        if (id == -1) return;
        MatchRewardConfig config = BSingleton<MatchRewardConfigMgr>.Instance.GetConfig((uint)id);
        BSingleton<PlayerData>.Instance.PlayerDiamond += (long)config.Diamond;
        BSingleton<PlayerData>.Instance.MatchPoint += (long)config.MatchPoint;
        BSingleton<PlayerHero>.Instance.HeroWeaponUpgrade(config.Weapon);
        // After the grant, the button goes back to Match and the weapon panel opens.
        MatchState=(int)MatchBtnState.Match;
        BSingleton<NGUIManager>.Instance.Add<NGUI_Weapon>("NGUI_Weapon");
    }
}
