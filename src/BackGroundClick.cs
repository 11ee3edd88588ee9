/*
 * Turns presses on the background into hits on the boss. A press plays the boss's hit animation,
 * the tap effect and the click sound, notifies PlayerStage and starts the fairy's hold attack; a
 * release cancels that hold attack. Update watches the boss Animator, clears the Hited and Hited2
 * flags once the hit states are entered, and near the end of the dead state plays the enter effect
 * and returns the boss to idle. The static Instance points at whichever instance ran Awake last.
 */
using UnityEngine;

public class BackGroundClick : MonoBehaviour {
	
	private bool isAddEnterEffect = false;
	
	private static BackGroundClick _instace = null;
	public static BackGroundClick Instance
	{
		get { return _instace; }
	}
	
	private void Awake()
	{
		_instace = this;
		DontDestroyOnLoad(this);
	}
	
	private GameObject boss;
	protected Animator animator;
	private bool hited = false;
	private Object bossD = null;
	private Object bossR = null;
	private Object bossL = null;
	
	private void Start () 
	{
		boss = GameObject.FindGameObjectWithTag("Boss");
		animator = boss.GetComponent<Animator>();
		// RandomMonsterController writes into animator, so it must run after the Animator lookup
		// above.
		RandomMonsterController();
		UIEventListener.Get(this.gameObject).onClick = (GameObject o)=>
		{
		};
		
		UIEventListener.Get(this.gameObject).onPress = onPress;
	}
	
	public void PlayerTap()
	{
		if (BSingleton<PlayerStage>.Instance.IsPlayDead)
		{
			return;
		}

		// A tap inside hit or hit_n2 raises Hited2, and any other tap raises Hited, so a tap
		// during a hit leads on to the second hit animation; Update clears each flag once its
		// state is reached.
		if(null != animator)
		{
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
			if (info.IsName("Base Layer.hit"))
			{
				hited = true; 
				animator.SetBool("Hited2", hited);
			}
			else if (info.IsName("Base Layer.hit_n2"))
			{
				hited = true;
				animator.SetBool("Hited2", hited);
			}
			else
			{
				hited = true;
				animator.SetBool("Hited", hited);
			}
		}

		if (null != BSingleton<PlayerData>.Instance.Ngui_Effect)
		{
			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.AttackEffect, Vector3.zero, true);
		}
	}
	
	public void RandomMonsterController()
	{
		// The int overload of Random.Range excludes the upper bound, so random is 1 or 2 with even
		// odds: 1 picks the boss controller and 2 the boss_L one, each loaded once and then
		// cached.
		int random = Random.Range(1, 3);

		Object controller;
		if (random == 1)
		{
			if (bossR == null)
			{
				bossR = BSingleton<LoaderControlRes>.Instance.LoadByName("AnimatorController/boss");
			}
			controller = bossR;
		}
		else
		{
			if (bossL == null)
			{
				bossL = BSingleton<LoaderControlRes>.Instance.LoadByName("AnimatorController/boss_L");
			}
			controller = bossL;
		}
		if (controller == null)
		{
			return;
		}
		// Each call assigns a fresh copy of the cached controller rather than the cached object
		// itself.
		animator.runtimeAnimatorController = Instantiate(controller) as RuntimeAnimatorController;
	}

	private void onPress(GameObject obj, bool isPress)
	{
		if (isPress)
		{
			PlayerTap();
			PlayTapAttack();
			BSingleton<PlayerFairy>.Instance.StartHoldOnAttack();
		}
		else
		{
			BSingleton<PlayerFairy>.Instance.CancelHoldOnAttack();
		}
	}

	private void resetHited()
	{
		hited = false;
		animator.SetBool("Hited", hited);
	}

	private void resetAttack()
	{
		hited = false;
		animator.SetBool("Hited2", hited);
	}

	private void Update () 
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		if (info.IsName("Base Layer.hit"))
		{
			resetHited();
		}
		else if (info.IsName("Base Layer.hit 2"))
		{
			resetAttack();
		}
		else if (info.IsName("Base Layer.hit_n2"))
		{
			resetHited();
		}
		else if (info.IsName("Base Layer.dead"))
		{
			// isAddEnterEffect limits the enter effect to one play per death: it is set at 70% of
			// the clip and cleared when the boss returns to idle at 90%.
			if (info.normalizedTime >= 0.7f && !isAddEnterEffect)
			{
				isAddEnterEffect = true;
				if (null != BSingleton<PlayerData>.Instance.Ngui_Effect)
				{
					BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.MonsterEnter, Vector3.zero, true);
				}
			}

			if (info.normalizedTime >= 0.9f)
			{
				isAddEnterEffect = false;
				// Clearing IsPlayDead lets PlayerTap and the heroes' Attack act again, since both
				// return early while it is set.
				BSingleton<PlayerStage>.Instance.IsPlayDead = false;
				animator.Play("Base Layer.boss_idle");
			}
		}
	}

	public void PlayMonsterDead()
	{
		// Both hit flags are cleared so that neither is left set while the dead state plays.
		resetHited();
		resetAttack();

		animator.Play("Base Layer.dead");
	}
	
	//点击屏幕音符
	private void PlayTapAttack()
	{
		{
			BSingleton<PlayerStage>.Instance.MonsterHitedByTap();
			Vector3 pos;
			Vector2 pp = Input.mousePosition;
			pos = UICamera.currentCamera.ScreenToWorldPoint(pp);
			//屏幕上的
			if (Input.touchCount > 0)
			{
				// While a touch is active, the first touch's position replaces the mouse position
				// as the effect's location.
				Vector2 p = Input.GetTouch(0).position;
				pos = UICamera.currentCamera.ScreenToWorldPoint( new Vector3(p.x, p.y, 0));
			}

			BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.TapEffect,pos,true);
		}

		BSingleton<PlayerSound>.Instance.AddSoundOnce(SoundType.ClickSound);
	}
}
