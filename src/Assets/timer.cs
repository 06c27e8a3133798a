/*
 * Shows the elapsed time since Start as minutes and tenths of seconds until finish freezes it;
 * 125.37 s prints 2:5.4.
 */
using UnityEngine;
using UnityEngine.UI;
public class timer : MonoBehaviour
{
    public Text timerText;
    private float startTime;

    private bool finished = false;
    void Start()
    {
        startTime = Time.time;
    }
    void Update()
    {
        if (finished)
            return;

        float t = Time.time - startTime;

        // The cast applies to t before the division, giving whole minutes.
        string min = ((int) t/60).ToString();
        string sec = (t % 60).ToString("f1");

        timerText.text = min + ":" + sec;
    }
    public void finish()
    {
        finished = true;
    }

}
