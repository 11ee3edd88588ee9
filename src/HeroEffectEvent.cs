/*
 * Spawns attack effect objects as children of the hero through four parameterless
 * StartAttackEffect methods. Each method instantiates its own effect prefab, if assigned, and the
 * shared attackSound prefab. It parents both to this object and adds AttackEffectLogic to each.
 * The four methods differ only in which effect prefab field they use.
 */
using UnityEngine;

public class HeroEffectEvent : MonoBehaviour {

    public GameObject attackEffect_1;
    public GameObject attackEffect_2;
    public GameObject attackEffect_3;
    public GameObject attackEffect_4;

    public GameObject attackSound;
	
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void StartAttackEffect()
    {
        // An unassigned or destroyed Unity object converts to false, so an empty slot simply skips
        // that effect.
        if(attackEffect_1)
        {
            GameObject effctObj = Instantiate(attackEffect_1) as GameObject;
            // Assigning parent keeps the spawned object's world position, so it appears where the
            // prefab places it and then moves with the hero.
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

        // The sound prefab is spawned by every attack variant, so it plays alongside whichever
        // effect fires.
        if(attackSound)
        {
            GameObject effctObj = Instantiate(attackSound) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

    }    
    void StartAttackEffect_2()
    {
        if(attackEffect_2)
        {
            GameObject effctObj = Instantiate(attackEffect_2) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

        if(attackSound)
        {
            GameObject effctObj = Instantiate(attackSound) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

    }
    void  StartAttackEffect_3()
    {
        if(attackEffect_3)
        {
            GameObject effctObj = Instantiate(attackEffect_3) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

        if(attackSound)
        {
            GameObject effctObj = Instantiate(attackSound) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

    }
    void StartAttackEffect_4()
    {
        if(attackEffect_4)
        {
            GameObject effctObj = Instantiate(attackEffect_4) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

        if(attackSound)
        {
            GameObject effctObj = Instantiate(attackSound) as GameObject;
            effctObj.transform.parent = this.gameObject.transform;
            effctObj.AddComponent<AttackEffectLogic>();
        }

    }

    void PlayIdle()
    {
    }

}
