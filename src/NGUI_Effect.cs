/*
 * Spawns visual effects under this panel: one-shot effects whose prefabs are cached by name in
 * EffectDic, a level-up burst attached to a hero's animator, an artifact purchase effect showing
 * the artifact's icon, and a clone-attack effect that is added and later cleared. EffectDic is
 * created in Start, so the methods that use it need Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
public class NGUI_Effect : NGUI_Base
{
	private Transform effectParent;
	private Dictionary<string ,Object> EffectDic;
	private Object cloneEffect;
	private GameObject cloneAttackParent;
	private GameObject effect;

	private void Start ()
	{
				effectParent = transform.FindChild ("EffectParent");
				EffectDic = new Dictionary<string, Object> ();
				InitCloneAttackEffect ();
				
	}

	private void Update ()
	{
	}

	//如果传的Pos为ZERO 则特效位置不变
	public void AddOnceEffect (EffectType type, Vector3 pos, bool isLocal = true)
	{

		// Two calls with the same type load the prefab once and take it from EffectDic the second
		// time; each call still makes a new instance with AttackEffectLogic attached.
		string strType = type.ToString ();
		Object perfab;
		if (EffectDic.ContainsKey (strType)) {
			perfab = EffectDic [strType];
		} else {
			perfab = BSingleton<LoaderControlRes>.Instance.EffectLoadByName (strType);
			EffectDic.Add (strType, perfab);
		}

		GameObject effect = GameObject.Instantiate (perfab) as GameObject;
		effect.AddComponent<AttackEffectLogic>();
		// Reparenting keeps the world position, which is then overwritten only for a non-zero pos.
		effect.transform.parent = effectParent;
		if (pos != Vector3.zero) {
					if (isLocal) {
							effect.transform.localPosition = pos;
					} else {
							effect.transform.position = pos;
					}

		}
	}

	/// <summary>
	/// Levels up effect.
	/// </summary>
	/// <param name="heroId">Hero identifier.</param>
	public void LevelUpEffect (uint heroId)
	{
		HeroLogic heroLogic = BSingleton<PlayerData>.Instance.Ngui_Main.GetHeroLogicById (heroId);
		if (heroLogic == null) {
			return;
		}
		Transform parent = heroLogic.transform;
		// Loaded straight from Resources on each call, not cached in EffectDic, and destroyed
		// after 0.6 seconds.
		GameObject effect = GameObject.Instantiate (Resources.Load ("Effect/LevelUp")) as GameObject;
		// Placed under the hero's first Animator child so it follows the animated body.
		effect.transform.parent = parent.GetComponentInChildren<Animator> ().transform;
		effect.transform.localPosition = Vector3.zero;
		GameObject.Destroy(effect,0.6f);
	}

	/// <summary>
	/// Caches its prefab under "magic" in the one-shot effects' EffectDic; the id must have a
	/// config, since cfg is used without a null check.
	/// </summary>
	public void BuyArtifactEffect(uint artifactId)
	{
		string strType = "magic";
		Object perfab;
		if (EffectDic.ContainsKey (strType)) {
			perfab = EffectDic [strType];
		} else {
			perfab = BSingleton<LoaderControlRes>.Instance.EffectLoadByName (strType);
			EffectDic.Add (strType, perfab);
		}

		GameObject effect = GameObject.Instantiate (perfab) as GameObject;
		effect.AddComponent<AttackEffectLogic>();
		effect.transform.parent = effectParent;
		ArtifactConfig cfg =  BSingleton<ArtifactConfigMgr>.Instance.GetConfig(artifactId);
		effect.transform.FindChild("IconPanel/Icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.ArtifactIconLoadByName(cfg.ArtifactId.ToString());
	}
	#region CloneAttack

	private void InitCloneAttackEffect ()
	{
			cloneAttackParent = transform.FindChild ("CloneAttackEffect").gameObject;
	}

	public void AddCloneAttackEffect ()
	{
				// The CloneEffect prefab is loaded once and kept in cloneEffect for later calls.
				if (cloneEffect == null) {
						cloneEffect = BSingleton<LoaderControlRes>.Instance.EffectLoadByName ("CloneEffect");
				}
				// Only the latest instance is kept in effect; earlier ones stay under
				// cloneAttackParent.
				effect = GameObject.Instantiate (cloneEffect) as GameObject;
            effect.transform.parent = cloneAttackParent.transform;
	}
	public void RemoveCloneAttackEffect ()
	{
				if (effect == null) {
				return;	
				}
				// Removal searches the whole subtree of the latest instance's parent rather than
				// that instance alone, destroying the parent object of each particle system found.
				ParticleSystem[] allPs = effect.transform.parent.GetComponentsInChildren<ParticleSystem>();
				for (int index = 0; index < allPs.Length; index++)
				{
					GameObject.Destroy(allPs[index].transform.parent.gameObject);
				}
	}
	#endregion
}
