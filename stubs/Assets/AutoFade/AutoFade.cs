// Stand-in for AutoFade, an outside fade helper: it fades nothing and loads the build scene of that
// index once the fade-out time has passed.
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class AutoFade : MonoBehaviour
{
    static AutoFade m_Instance;
    bool m_Fading;

    static AutoFade Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }

    public static bool Fading => m_Instance != null && m_Instance.m_Fading;

    public static void LoadLevel(int index, float fadeOutTime, float fadeInTime, Color color)
    {
        if (Fading) return;
        Instance.StartCoroutine(Instance.Fade(index, fadeOutTime, fadeInTime));
    }

    IEnumerator Fade(int index, float fadeOutTime, float fadeInTime)
    {
        m_Fading = true;
        yield return new WaitForSeconds(fadeOutTime);
        SceneManager.LoadScene(index);
        yield return new WaitForSeconds(fadeInTime);
        m_Fading = false;
    }
}
