/*
 * Every frame, it calls PlayerHero.Instance.AllHeroPN and then sets
 * PlayerStage.Instance.AllHeroAdd to 100.
 */
using UnityEngine;
using W3b.Sine;

public class HeroAdd : MonoBehaviour
{
    public HeroData b = new HeroData();
    bool change = true;
    void Start()
    {
        
    }

    private void Update()
    {
        PlayerHero.Instance.AllHeroPN();
        PlayerStage.Instance.AllHeroAdd = 100;
    }

}
