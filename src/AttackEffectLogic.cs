/*
 * Destroys this effect object once its playback is over, checking every frame. The first component
 * it finds decides when that is, in this order: Animator, then ParticleSystem, then AudioSource.
 */
using UnityEngine;

public class AttackEffectLogic : MonoBehaviour
{
    private Animator               animator;              //动作脚本引用
    private ParticleSystem         particle;              //粒子特效引用
    private AudioSource            audio;                 //音频引用

    // Use this for initialization
    void Start()
    {      
        animator = gameObject.GetComponentInChildren<Animator>();
        particle = gameObject.GetComponentInChildren<ParticleSystem>();
        audio = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (animator)
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);     //当前动画的状态信息
            // normalizedTime counts whole loops in its integer part, so 0.91 is reached at 91% of
            // the first pass through the current layer-0 state.
            if (stateInfo.normalizedTime >= 0.91f)
            {
                Destroy(gameObject);
            }
        }
        else if (particle)
        {
            if (particle.isStopped)
            {
                Destroy(gameObject);
            }
        }
        else if (audio)
        {
            if (!audio.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
