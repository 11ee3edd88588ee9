/*
 * Drives a hero's repeating attack. A timer sets hited and the Attack bool every AttackSpeed
 * seconds, and Update applies the hit to PlayerStage once the attack clip passes 40%. SpeedUp
 * restarts the timer with a shorter interval, and CancelSpeedUp restarts it at the configured
 * speed. The timer is cancelled when the hero is destroyed.
 */
using UnityEngine;

public class HeroLogic : MonoBehaviour {

	public uint heroId;
	private Animator animator;
	private bool hited = false;
	private vp_Timer.Handle m_Timer = null;
	public Vector3 HeroScale;
	public Transform thishero;
	
	void Awake()
	{
		thishero = transform.GetComponentInChildren<Animator>().transform;
	}
	
	void Start () 
	{
		animator = gameObject.GetComponentInChildren<Animator>();
		m_Timer = new vp_Timer.Handle();
		InitTimer();
		HeroScale = thishero.localScale;
	}

	void Update ()
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		
		//attack
		if (info.IsName("Base Layer.attack"))
		{
			// hited allows one hit per attack, since this check repeats every frame while the clip
			// plays.
			if (info.normalizedTime >= 0.4 && hited)
			{
				BSingleton<PlayerStage>.Instance.InitMonsterHp();
				
				
				hited = false;
				BSingleton<PlayerStage>.Instance.MonsterHitedByHero(heroId);
			}
			// Attack is cleared once the state has been entered, so only the next timer tick sets
			// it again.
			if (animator.GetBool("Attack"))
			{
				animator.SetBool("Attack", false);
			}
		}
	}
	
	private void InitTimer()
	{
		HeroConfig config = BSingleton<HeroConfigMgr>.Instance.GetConfig(heroId);
		vp_Timer.In(config.AttackSpeed, Attack,-1, m_Timer);
	}
	
	public void SpeedUp()
	{
		HeroConfig config = BSingleton<HeroConfigMgr>.Instance.GetConfig(heroId);
		if(config == null)
		{
			return;
		}
		HeroData data = BSingleton<PlayerHero>.Instance.GetHeroDataById(heroId);	
		
		// A speed bonus above CostMultiplier divides the attack interval, otherwise the interval is
		// the attack speed divided by CostMultiplier; rounded to two decimals. For example, speed
		// 2, bonus 3 and costMultiplier 1.5 give 2 / 3, or 0.67 seconds.
		float costMultiplier = float.Parse(config.CostMultiplier);
		float time;
		if(data.HeroAttackSpeedAdd >costMultiplier)
		{
			time = float.Parse(Utils.KeepDot2(config.AttackSpeed / data.HeroAttackSpeedAdd));
		}
		else
		{
			time= float.Parse(Utils.KeepDot2(config.AttackSpeed / costMultiplier));
		}
		m_Timer.CancelAll();
		vp_Timer.In(time, Attack,-1, m_Timer);
	}
	
	public void CancelSpeedUp()
	{
		m_Timer.CancelAll();
		InitTimer();
	}
	
	void Attack()
	{
		//if monster is playingdead, just return.
		if (BSingleton<PlayerStage>.Instance.IsPlayDead)
		{
			return;
		}
		hited = true;
		animator.SetBool("Attack", true);
	}
	
	void OnDestroy()
	{
		if (null != m_Timer && m_Timer.Active)
		{
			m_Timer.CancelAll();
		}
	}
}
