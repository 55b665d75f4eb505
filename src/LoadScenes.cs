using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using AssetBundles;

public class LoadScenes : MonoBehaviour
{
    private float m_Time = 0.0f;
    public string sceneAssetBundle;
    public string sceneName;
    //초기 url 주소
    public string URL;
    //초기 로딩 진행 상태
    public bool m_IsFinishedLoading = false;
    private float m_DownLoadTime = 0f;        

    //text list
    public List<string> m_Tip = new List<string>();
    public List<string> m_TipEng = new List<string>();
    public List<string> m_TipChi = new List<string>();
    public List<string> m_TipJap = new List<string>();
    // The tip list of the language that RunLoadScene chose.
    private List<string> m_CurTip;

    private Transform m_Canvas;
    private Text m_Text;
    private Text m_TextTip;

    void Awake()
    {
        m_Canvas = transform.FindChild("Canvas");
        m_Text = m_Canvas.FindChild("Text").GetComponent<Text>();
        m_TextTip = m_Canvas.FindChild("Text_Tip").GetComponent<Text>();
        m_CurTip = m_Tip;
    }

    public void RunLoadScene(string assetBundle,string sceneName,bool isAdditive)
    {
        m_Time = 0;
        // The index is drawn from m_Tip's count but also used for m_TipJap, m_TipChi and m_TipEng,
        // so those lists must be at least as long as m_Tip; an empty m_Tip gives index 0 and
        // throws.
        int iValue = Random.Range(0, m_Tip.Count);
        if (GameDefine.SysLanguage == SystemLanguage.Korean)
        {
            m_TextTip.text = m_Tip[iValue];
        }
        else if(GameDefine.SysLanguage == SystemLanguage.Japanese)
        {
            m_CurTip = m_TipJap;
            m_TextTip.text = m_TipJap[iValue];
            m_TextTip.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED", 26);
        }
        else if (GameDefine.SysLanguage == SystemLanguage.Chinese)
        {
            m_CurTip = m_TipChi;
            m_TextTip.text = m_TipChi[iValue];
            m_TextTip.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED", 26);
        }
        else
        {
            m_CurTip = m_TipEng;
            m_TextTip.text = m_TipEng[iValue];
            m_TextTip.font = Font.CreateDynamicFontFromOSFont("OptimusPrincepsSemiBold", 26);
        }
        m_Canvas.gameObject.SetActive(true);
        m_IsFinishedLoading = false;
        this.sceneAssetBundle = assetBundle;
        StartCoroutine(InitializeLevelAsync(sceneName, isAdditive));
    }

    IEnumerator Start()
    {
        // Loads the manifest only; the scene's AssetBundleLoad starts the level through RunLoadScene.
        yield return StartCoroutine(Initialize());
    }    

    // Initialize the downloading url and AssetBundleManifest object.
    protected IEnumerator Initialize()
    {
        // Don't destroy this gameObject as we depend on it to run the loading script.
        DontDestroyOnLoad(gameObject);

        AssetBundleManager.SetMyAssetBundleURL(URL);

        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
    }    

    void Update()
    {
        // While offline this overwrites the tip every frame, and the progress text and tip timer
        // stop updating.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_TextTip.text = "네트워크가 연결되어 있지 않습니다.";
        }
        else if (m_Operation != null && m_Operation.m_Request != null && m_Operation.m_Request.isDone == false)
        {
            m_DownLoadTime = 0;
            m_Time += Time.deltaTime;
            //5초씩 끊어서 텍스트가 나오도록
            if (m_Time > 5.0f)
            {
                // Rotation picks from the language's list that RunLoadScene chose.
                int iValue = Random.Range(0, m_Tip.Count);
                m_TextTip.text = m_CurTip[iValue];
                m_Time = 0.0f;
            }

            if (m_Operation.m_Request.progress < 1.0f)
            {
                float ProgresValue = m_Operation.m_Request.progress * 100;
                // Rounding means 0.456 shows "46%" and 0.996 already shows "100%".
                int ConvInt = Mathf.RoundToInt(ProgresValue);
                m_Text.text = ConvInt + "%";
            }
            else
            {
                m_Text.text = "100%";
            }
        }
        else
        {
            m_DownLoadTime += Time.deltaTime;
            // This shows whole seconds since the request finished or was absent, not a fraction;
            // after 3.7 s it reads "3%".
            m_Text.text = ((int)m_DownLoadTime) + "%";
            m_Time += Time.deltaTime;            

            //5초씩 끊어서 텍스트가 나오도록
            if (m_Time > 5.0f)
            {
                int iValue = Random.Range(0, m_Tip.Count);
                m_TextTip.text = m_CurTip[iValue];
                m_Time = 0.0f;
            }

            
        }
    }

    protected IEnumerator InitializeLevelAsync(string levelName, bool isAdditive)
    {
        float startTime = Time.realtimeSinceStartup;
        
        AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(sceneAssetBundle, levelName, isAdditive);
        // With no request the canvas stays shown and m_IsFinishedLoading stays false.
        if (request == null)
            yield break;

        m_DownLoadTime = 0f;

        // The cast throws if LoadLevelAsync returns another operation type.
        m_Operation = (AssetBundleLoadLevelOperation)request;

        // Wait for the Scene to be loaded
        yield return StartCoroutine(request);

        // This is simply to get the elapsed time for this phase of AssetLoading.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        m_Canvas.gameObject.SetActive(false);
        m_IsFinishedLoading = true;
    }

    private AssetBundleLoadLevelOperation m_Operation;
}
