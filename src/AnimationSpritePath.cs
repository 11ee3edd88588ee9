/*
 * Drifts the attached object by curve-driven offsets until EndTime seconds after Start, then
 * destroys it. The curves are sampled over a cycle of During seconds that restarts whenever it
 * runs out, and Start picks one curve at random from each array. There is no target. Each frame
 * adds the sampled X and Y values to the current local position, so the offsets accumulate over
 * time rather than describing a fixed path.
 */
using UnityEngine;

public class AnimationSpritePath : MonoBehaviour {


    public float EndTime;
    public float During;
    public AnimationCurve[] AnimCurvesTime;
    public AnimationCurve[] AnimCurvesX;
    public AnimationCurve[] AnimCurvesY;

    private AnimationCurve animCurveDefault = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    
    private float endTime;
    private float nextTime;
    private int nIndexTime;
    private int nIndexX;
    private int nIndexY;

    public Vector3 startPosition;

    public float fScale = 1;
 
	void Start () {
        endTime = Time.time + EndTime;
        nextTime = Time.time + During;

        // As in AnimationNGUIPath, any curve of each array may be chosen.
        nIndexTime = UnityEngine.Random.Range(0, AnimCurvesTime.Length);
        nIndexX = UnityEngine.Random.Range(0, AnimCurvesX.Length);
        nIndexY = UnityEngine.Random.Range(0, AnimCurvesY.Length);

    }
	
	// Update is called once per frame
	void Update () {
        float fCurrentTime = Time.time;
        if (fCurrentTime > endTime)
        {
            Destroy(gameObject);
            return;
        }
        if (fCurrentTime > nextTime)
        {
            // Restarting the cycle keeps progress within 0 to 1; on the frame that passes
            // nextTime, progress drops back to 0.
            nextTime = Time.time + During;
        }
        UpdateBulletCurve(fCurrentTime);
	}

    void UpdateBulletCurve(float currentTime)
    {

        var fProgress = (1 - (nextTime - currentTime) / During);
        var value = animCurveDefault.Evaluate(fProgress);

        value = AnimCurvesTime[nIndexTime].Evaluate(fProgress);


        Vector3 newPosition = transform.localPosition;
        newPosition.x += AnimCurvesX[nIndexX].Evaluate(fProgress) * 1;
        newPosition.y += AnimCurvesY[nIndexY].Evaluate(fProgress) * 1;

        transform.localPosition = newPosition;

    }

}
