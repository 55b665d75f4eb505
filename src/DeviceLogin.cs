/*
 * Logs the device in to PlayFab at startup, creating an account if none exists, then waits in
 * Update for DataManager to report user and publisher data loaded before loading either the first
 * tutorial stage or the lobby. Facebook app activation is sent on start and again whenever the app
 * resumes. A login failure shows a message panel holding a short error key or the raw server
 * message.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

public class DeviceLogin : MonoBehaviour {

    /// <summary>
    /// Text inside the error panel; it receives the key or message chosen in OnPlayFabError.
    /// </summary>
    Text m_Text;
    Transform m_Msg;


    // Use this for initialization
    void Awake()
    {
        // When the SDK is not ready yet, ActivateApp is passed as the Init callback, so it is only
        // called once initialization has finished.
        if (Facebook.Unity.FB.IsInitialized)
            Facebook.Unity.FB.ActivateApp();
        else
            Facebook.Unity.FB.Init(delegate { Facebook.Unity.FB.ActivateApp(); });

        GameDefine.SysLanguage = Application.systemLanguage;

        // The title must be set before any PlayFab call; Awake runs before Start, where the login
        // request is sent.
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // A false pauseStatus means the app is returning to the foreground, so activation is
        // repeated on each resume.
        if (!pauseStatus)
        {
            if (Facebook.Unity.FB.IsInitialized)
                Facebook.Unity.FB.ActivateApp();
            else
                Facebook.Unity.FB.Init(delegate { Facebook.Unity.FB.ActivateApp(); });
        }
    }
    void Start()
    {
        // The device's unique identifier is the account key; with CreateAccount true, the first
        // login on a new device creates an account instead of failing. The outcome arrives later
        // through OnLoginResult or OnPlayFabError.
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest()
        {
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            OS = SystemInfo.operatingSystem,
            AndroidDevice = SystemInfo.deviceModel,
            CreateAccount = true
        },
        OnLoginResult, OnPlayFabError);

        // The panel starts hidden and is only shown by OnPlayFabError.
        m_Msg = this.transform.FindChild("Canvas/Panel");
        m_Msg.gameObject.SetActive(false);

        m_Text = m_Msg.FindChild("Text").GetComponent<Text>();
    }
    void Update()
    {
        if (DataManager.Instance.m_UserDataLoaded && DataManager.Instance.m_PublisherDataLoaded && Loading.Instance.m_Async == null)
        {
            // Tutorial 0 sends the player to Stage1_1 and any other value to Scene_Lobby; while
            // DataManager.m_Update is true, neither scene is loaded.
            if (PlayerStats.Instance.Tutorial == 0 && !DataManager.Instance.m_Update)
            {
                Loading.Instance.LoadScene("Stage1_1");
            }
            else
            {
                if (!DataManager.Instance.m_Update)
                {
                    Loading.Instance.LoadScene("Scene_Lobby");
                }
            }
        }
    }
    public void OnMsgDone()
    {
        Application.Quit();
    }
    public void OnLoginResult(LoginResult result)
    {
        Debug.Log("OnLoginResult");
        // Data loading starts only after a successful login; Update waits on the loaded flags
        // before changing scene.
        DataManager.Instance.LoadData();
    }
    void OnPlayFabError(PlayFabError error)
    {
        m_Msg.gameObject.SetActive(true);
        Debug.Log("OnPlayFabError :" + error.ErrorMessage);

        // InvalidParams is split by the field that ErrorDetails names. Password is tested first,
        // so if both Password and Username are listed, the panel shows invalidPassword.
        if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
        {
            m_Text.text = "invalidPassword";
        }
        else if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username"))
        {
            m_Text.text = "invalidUsername";
        }
        else if (error.Error == PlayFabErrorCode.AccountNotFound)
        {
            m_Text.text = "accountNotFound";
        }
        else if (error.Error == PlayFabErrorCode.AccountBanned)
        {
            m_Text.text = "accountBanned";
        }
        else if (error.Error == PlayFabErrorCode.InvalidUsernameOrPassword)
        {
            m_Text.text = "wrongPassword";
        }
        else
        {
            // Any error not matched above falls back to the server's own message.
            m_Text.text = error.ErrorMessage;
        }
    }
}
