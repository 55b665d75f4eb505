/*
 * Static front for a radial loading bar and its label, so callers can set the percent and text
 * without a reference. Start of the one instance fills the static fields, so calls must come after
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using ProgressBar;

public class Progress : MonoBehaviour
{
    public GameObject obj;

    static ProgressRadialBehaviour progress;
    static Text text;
    public delegate void ProgressCallback(bool result);
    static ProgressCallback progressCallback;
    // Use this for initialization
    void Start()
    {
        progress = obj.GetComponentInChildren<ProgressRadialBehaviour>();

        Transform txt = obj.transform.FindChild("Text_Loading");
        text = txt.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // While the bar is finished and paused, the stored callback runs with false on every
        // frame.
        if (progress.TriggerOnComplete && progress.isDone && progress.isPaused)
        {
            if (progressCallback != null)
                progressCallback(false);
        }
    }

    public static void SetPercent(ProgressCallback callback, float val)
    {
        progress.SetFillerSizeAsPercentage(val);
        if (callback != null)
            progressCallback = callback;
    }

    public static void SetText(string str)
    {
        text.text = str;
    }
}
