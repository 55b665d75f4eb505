/*
 * Runs the lobby screen: an exit confirmation, a share window with Facebook, Twitter and ad
 * buttons, a gold-reward message, and scene changes through AutoFade. Every share pays random gold
 * into PlayerStats and saves it through DataManager. An ad view pays the same way, but only once
 * its result callback reports it finished. Each share or ad click also stamps the current time
 * into five Share* fields. On Start, ShareCheck compares that stamp with now to decide whether the
 * three button covers go up. The ad callback is carried by m_ShowOpt, so Start must run before
 * OnClickMovie. Photon callbacks only log or load the lobby.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class Photon_Lobby : MonoBehaviour
{
    public string version = "v1.0";

    public GameObject respawnPos;

    Transform m_Exit;
    Transform m_ShareWin;
    Text m_TextTime;

    ShowOptions m_ShowOpt;

    /// <summary>
    /// Passed to the int overload of Random.Range, whose upper bound is exclusive: min 100 and max
    /// 200 give 100 to 199.
    /// </summary>
    public int m_SocialGoldMin;
    public int m_SocialGoldMax;

    public int m_MovieGoldMin;
    public int m_MovieGoldMax;

    Transform m_MsgRoot;

    void Awake()
    {
    }

    void SetInit()
    {
    }

    void OnHideUnity(bool isGameShown)
    {
    }

    // Use this for initialization
    void Start()
    {
        // The panels are found by path and hidden here; the click handlers below assume Start has
        // already run.
        m_Exit = transform.FindChild("Canvas/Panel_Exit");
        m_Exit.gameObject.SetActive(false);

        // 쉐어 윈도우
        m_ShareWin = transform.FindChild("Canvas/ShareWin");
        m_ShareWin.gameObject.SetActive(false);
        m_TextTime = m_ShareWin.FindChild("BGText").GetComponent<Text>();
        m_MsgRoot = transform.FindChild("Canvas/Panel_GetGold");
        m_MsgRoot.gameObject.SetActive(false);

        // 쉐어시간 체크해서 가능명시
        int check = ShareCheck();
        // ShareCheck also returns 0 when no stamp exists, so the covers go up on a first run too.
        if (check == 0)
        {
            m_ShareWin.FindChild("FaceBook/CoverImg").gameObject.SetActive(true);
            m_ShareWin.FindChild("Twitter/CoverImg").gameObject.SetActive(true);
            m_ShareWin.FindChild("UnityAds/CoverImg").gameObject.SetActive(true);
            m_TextTime.text = "10분후 이용 가능";
        }
                
        m_ShowOpt = new ShowOptions();
        // The second argument false initialises ads outside test mode.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        m_ShowOpt.resultCallback = OnAdsShowResultCallBack;
    }

    void OnGUI()
    {
    }

    void OnAdsShowResultCallBack(ShowResult result)
    {
        // Only a finished view pays out; Skipped and Failed pay nothing, though OnClickMovie has
        // already saved the timestamp.
        if (result == ShowResult.Finished)
        {
            int getGold = UnityEngine.Random.Range(m_MovieGoldMin, m_MovieGoldMax);
            PlayerStats.Instance.Money += getGold;
            // Money is saved as a string right after each change, so a later crash keeps the
            // reward.
            DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());

            m_MsgRoot.gameObject.SetActive(true);
            Text gold = m_MsgRoot.FindChild("Text_Gold").GetComponent<Text>();
            gold.text = getGold.ToString();
        }
    }

    public void OnClickGoldMsg()
    {
        m_MsgRoot.gameObject.SetActive(false);
    }

    public void OnClickSkills()
    {
        SoundMgr.Instance.ClickOption();
         // The scene enum is cast to int and used as the level index.
         AutoFade.LoadLevel((int)GameDefine.eSceneID.eSkillTree, 0.5f, 0.5f, Color.black);
    }

    public void OnClickShop()
    {
        SoundMgr.Instance.ClickOption();
        AutoFade.LoadLevel((int)GameDefine.eSceneID.eShop, 0.5f, 0.5f, Color.black);
    }

    public void OnClickCafe()
    {
        Application.OpenURL("http://community.example/escapezombie");
    }

    public void OnClickMovie()
    {
        SoundMgr.Instance.ClickOption();
        // If ads are not initialised, the click only plays a sound and no timestamp is written.
        if (Advertisement.isInitialized)
        {
            // The stamp is saved before the ad shows, so the ten-minute wait starts at the click,
            // not when the ad ends.
            DateTime time = DateTime.Now;
            PlayerStats.Instance.ShareYear = time.Year;
            DataManager.Instance.SaveUserData("ShareYear", PlayerStats.Instance.ShareYear.ToString());
            PlayerStats.Instance.ShareMonth = time.Month;
            DataManager.Instance.SaveUserData("ShareMonth", PlayerStats.Instance.ShareMonth.ToString());
            PlayerStats.Instance.ShareDay = time.Day;
            DataManager.Instance.SaveUserData("ShareDay", PlayerStats.Instance.ShareDay.ToString());
            PlayerStats.Instance.ShareHour = time.Hour;
            DataManager.Instance.SaveUserData("ShareHour", PlayerStats.Instance.ShareHour.ToString());
            PlayerStats.Instance.ShareMinute = time.Minute;
            DataManager.Instance.SaveUserData("ShareMinute", PlayerStats.Instance.ShareMinute.ToString());

            m_ShareWin.FindChild("UnityAds/CoverImg").gameObject.SetActive(true);
            Advertisement.Show(null, m_ShowOpt);
        }
    }

    public void OnClickShare()
    {
        SoundMgr.Instance.ClickOption();
        m_ShareWin.gameObject.SetActive(true);
    }

    public void OnClickShareExit()
    {
        SoundMgr.Instance.ClickOption();
        m_ShareWin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns 1 only when a stamp exists and is at least ten minutes old. The seconds are stored
    /// as 0, so a stamp of 14:00 with now 14:09:30 gives 9.5 minutes and returns 0, while 14:10
    /// returns 1.
    /// </summary>
    int ShareCheck()
    {
        DateTime sTime = DateTime.Now;

        // A year of 0 marks that no stamp was saved; DateTime would reject it, since years start
        // at 1.
        if (PlayerStats.Instance.ShareYear != 0)
        {
            DateTime eTIme = new DateTime(PlayerStats.Instance.ShareYear,
                                          PlayerStats.Instance.ShareMonth,
                                          PlayerStats.Instance.ShareDay,
                                          PlayerStats.Instance.ShareHour,
                                          PlayerStats.Instance.ShareMinute,
                                          0);
            if ((sTime - eTIme).TotalMinutes >= 10)
            {                
                return 1;                
            }            
        }

        return 0;
    }

    /// <summary>
    /// The cover, gold reward and timestamp are all written before the post call, and the post's
    /// result is not checked here.
    /// </summary>
    public void OnClickShareFaceBook(string gold)
    {
        SoundMgr.Instance.ClickOption();
        m_ShareWin.FindChild("FaceBook/CoverImg").gameObject.SetActive(true);

        int getGold = UnityEngine.Random.Range(m_SocialGoldMin, m_SocialGoldMax);
        PlayerStats.Instance.Money += getGold;
        DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());

        // The Facebook share field is set to 0 and saved together with the reward.
        PlayerStats.Instance.ShareFaceBook = 0;
        DataManager.Instance.SaveUserData("ShareFaceBook", PlayerStats.Instance.ShareFaceBook.ToString());

        DateTime time = DateTime.Now;
        PlayerStats.Instance.ShareYear = time.Year;
        DataManager.Instance.SaveUserData("ShareYear", PlayerStats.Instance.ShareYear.ToString());
        PlayerStats.Instance.ShareMonth = time.Month;
        DataManager.Instance.SaveUserData("ShareMonth", PlayerStats.Instance.ShareMonth.ToString());
        PlayerStats.Instance.ShareDay = time.Day;
        DataManager.Instance.SaveUserData("ShareDay", PlayerStats.Instance.ShareDay.ToString());
        PlayerStats.Instance.ShareHour = time.Hour;
        DataManager.Instance.SaveUserData("ShareHour", PlayerStats.Instance.ShareHour.ToString());
        PlayerStats.Instance.ShareMinute = time.Minute;
        DataManager.Instance.SaveUserData("ShareMinute", PlayerStats.Instance.ShareMinute.ToString());

        m_ShareWin.gameObject.SetActive(false);
        SocialPosting.ShareToFacebook("https://store.example/apps/escapezombie",
                                      "사리드 좀비", "좀비 잠입 액션!", 
                                      "안녕하세요. 마눌님 눈치보면서 혼자 만든게임을 소개할까합니다.사리드 좀비는 잠입과 암살, 식량찾기, 폭파, 탈출등의 미션등이 있는 좀비 서바이벌 게임입니다.구글 플레이 스토어 : https://store.example/apps/escapezombie",
                                      "https://images.example/NaverLogo.png", "http://www.facebook.com");
    }

    /// <summary>
    /// This follows the same steps as the Facebook handler, using the Twitter cover and the
    /// ShareTwitter field.
    /// </summary>
    public void OnClickShareTwitter(string gold)
    {
        SoundMgr.Instance.ClickOption();
        m_ShareWin.FindChild("Twitter/CoverImg").gameObject.SetActive(true);

        int getGold = UnityEngine.Random.Range(m_SocialGoldMin, m_SocialGoldMax);
        PlayerStats.Instance.Money += getGold;
        DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());

        PlayerStats.Instance.ShareTwitter = 0;
        DataManager.Instance.SaveUserData("ShareTwitter", PlayerStats.Instance.ShareTwitter.ToString());

        DateTime time = DateTime.Now;
        PlayerStats.Instance.ShareYear = time.Year;
        DataManager.Instance.SaveUserData("ShareYear", PlayerStats.Instance.ShareYear.ToString());
        PlayerStats.Instance.ShareMonth = time.Month;
        DataManager.Instance.SaveUserData("ShareMonth", PlayerStats.Instance.ShareMonth.ToString());
        PlayerStats.Instance.ShareDay = time.Day;
        DataManager.Instance.SaveUserData("ShareDay", PlayerStats.Instance.ShareDay.ToString());
        PlayerStats.Instance.ShareHour = time.Hour;
        DataManager.Instance.SaveUserData("ShareHour", PlayerStats.Instance.ShareHour.ToString());
        PlayerStats.Instance.ShareMinute = time.Minute;
        DataManager.Instance.SaveUserData("ShareMinute", PlayerStats.Instance.ShareMinute.ToString());
        
        m_ShareWin.gameObject.SetActive(false);
        SocialPosting.ShareToTwitter("안녕하세요. 마눌님 눈치보면서 혼자 만든게임을 소개할까합니다.사리드 좀비는 잠입과 암살, 식량찾기, 폭파, 탈출등의 미션등이 있는 좀비 서바이벌 게임입니다.구글 플레이 스토어 : https://store.example/apps/escapezombie",
                                     "kor");
    }

    public void OnClickPlay()
    {
        SoundMgr.Instance.ClickOption();
        // This only starts the camera's IsMove animation; the scene change happens in
        // OnClickStart.
        Camera.main.GetComponent<Animator>().SetBool("IsMove", true);
    }

    public void OnClickStart()
    {
        SoundMgr.Instance.ClickOption();
        AutoFade.LoadLevel((int)GameDefine.eSceneID.eMapSelect, 0.5f, 0.5f, Color.black);
    }

    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed");
    }

    public void OnClickExit()
    {
        SoundMgr.Instance.ClickOption();
        m_Exit.gameObject.SetActive(true);
    }

    public void OnClickExitYes()
    {
        SoundMgr.Instance.ClickOption();
        Application.Quit();
    }

    public void OnClickExitNo()
    {
        SoundMgr.Instance.ClickOption();
        m_Exit.gameObject.SetActive(false);
    }

    void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom");
        AutoFade.LoadLevel((int)GameDefine.eSceneID.eLobby, 0.5f, 0.5f, Color.black);
    }

    /// <summary>
    /// This must be started as a coroutine; yielding the AsyncOperation resumes once the scene has
    /// loaded.
    /// </summary>
    IEnumerator LoadIngameScene()
    {
        AsyncOperation ao = Application.LoadLevelAsync("Scene_Ingame");
        yield return ao;
    }

    /// <summary>
    /// The error array must hold at least two entries, since both are logged by index.
    /// </summary>
    void OnPhotonCreateRoomFailed(object[] error)
    {
        Debug.Log(error[0].ToString());
        Debug.Log(error[1].ToString());
    }
}
