/*
 * Moves the attached object along a randomly varied path from its starting point to a target
 * transform over During seconds, then snaps it onto the target, runs finishCallBack and destroys
 * the object. Start picks one curve index from each of the three curve arrays, finds the target
 * under the grandparent and calls StartMove, which resets the end time and start position. Each
 * Update turns elapsed time into a progress fraction. It blends the start and target positions by
 * the time curve and adds X and Y offsets from the other two curves, scaled by 100.
 */
using UnityEngine;
using System;

public class AnimationNGUIPath : MonoBehaviour
{
    public Transform Target;

    public float During;
    public AnimationCurve[] AnimCurvesTime;
    public AnimationCurve[] AnimCurvesX;
    public AnimationCurve[] AnimCurvesY;

    private AnimationCurve animCurveDefault = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    private float endTime;
    public Action finishCallBack = null;
    private int nIndexTime;
    private int nIndexX;
    private int nIndexY;

    public Vector3 startPosition;

    public float fScale = 1;

    void Start()
    {
        if (Target == null)
        {
            // Disabling only pauses Update here, since StartMove at the end of Start turns the
            // component back on after Target is looked up again.
            enabled = false;
        }
        endTime = Time.time + During;

        fScale = 100;
        // The integer Range excludes its upper bound, so any curve of each array may be picked;
        // each array needs at least one entry.
        nIndexTime = UnityEngine.Random.Range(0, AnimCurvesTime.Length);
        nIndexX = UnityEngine.Random.Range(0, AnimCurvesX.Length);
        nIndexY = UnityEngine.Random.Range(0, AnimCurvesY.Length);

        startPosition = transform.localPosition;

        Target = transform.parent.parent.FindChild("playerInfo/PlayerGold");
        StartMove(Target);
    }

    public void DropDown()
    {
    }

    public void StartMove(Transform target)
    {
        Target = target;

        enabled = true;
        endTime = Time.time + During;
        startPosition = transform.localPosition;

    }

    void Update()
    {
        if (Target == null)
            return;
        float fCurrentTime = Time.time;
        if (fCurrentTime > endTime)
        {
            transform.localPosition = Target.localPosition;
            if (finishCallBack != null)
                finishCallBack();
            Destroy(gameObject);
            return;
        }
        else
        {
            UpdateBulletCurve(fCurrentTime);
        }
    }


    void UpdateBulletCurve(float currentTime)
    {

        // Progress runs from 0 to 1: with During 2 and 0.5 seconds left, it is 1 - 0.5 / 2 = 0.75.
        var fProgress = (1 - (endTime - currentTime) / During);
        var value = animCurveDefault.Evaluate(fProgress);

        value = AnimCurvesTime[nIndexTime].Evaluate(fProgress);
        Vector3 newPosition = startPosition * (1 - value) + Target.localPosition * value;
        newPosition.x += AnimCurvesX[nIndexX].Evaluate(fProgress) * 100;
        newPosition.y += AnimCurvesY[nIndexY].Evaluate(fProgress) * 100;

        transform.localPosition = newPosition;

    }

    public void GetRandomCurve()
    {
    }
}
