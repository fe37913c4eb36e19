/*
 * Shows the average frame rate, measured over intervals of real time.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private int frames = 0;
    private float lastInterval;
    private float fps;

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void Update()
    {
        frames++;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow >= lastInterval + updateInterval)
        {
            // Frames are averaged over at least updateInterval real seconds; for example, 30
            // frames in 0.5 s gives 60.
            fps = (float)frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(2, 2, 100, 30), fps.ToString("F2"));
    }
}
