/*
 * Shows frame time and frame rate, smoothed with an exponential moving average.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    [SerializeField]
    float deltaTime = 0.0f;

    public Text text;

    void Update()
    {
        // Each frame moves the average 10% toward the latest delta, which damps spikes.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        text.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
