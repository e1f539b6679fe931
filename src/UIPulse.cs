/*
 * Pulses its UI element's scale along a curve in an endless loop that begins in Start.
 */
using UnityEngine;

public class UIPulse : MonoBehaviour
{
    public AnimationCurve CurvePulse;
    public string Name;

    private float time;
    private RectTransform rectTransform;
    private bool isPlay;
    public float maxTime = 1;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        Play();
    }

    void Update()
    {
        if (!isPlay)
        {
            return;
        }
        rectTransform.localScale = new Vector3(CurvePulse.Evaluate(time), CurvePulse.Evaluate(time), CurvePulse.Evaluate(time));

        // Time runs four times faster than real time, so maxTime 1 gives a quarter-second cycle;
        // it then wraps to 0 without stopping.
        time += Time.deltaTime * 4;
        if (time > maxTime)
        {
            time = 0;
        }
    }

    [ContextMenu("Play")]
    public void Play()
    {
        isPlay = true;
        time = 0;
    }
}
