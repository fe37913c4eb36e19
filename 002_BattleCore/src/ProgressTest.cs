/*
 * A component whose Update sets isChgValue once game time passes five seconds; the bar, slider and
 * second flag are never used.
 */
using UnityEngine;
using FairyGUI;
public class ProgressTest : MonoBehaviour {
    GProgressBar _progress;
    GSlider _slider;
    private bool isChgValue = false;
    private bool isChgValue2 = false;
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        if (Time.time > 5 && !isChgValue)
        {
            isChgValue = true;
        }
    }
}
