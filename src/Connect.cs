/*
 * Logs a player in through PlayFab with the username and password typed into the login panel. On
 * success it loads local data and switches to the lobby scene; on failure it shows a message
 * panel. Start looks up the input fields, message panel and debug text by child path, so
 * OnClickLogin and both callbacks depend on Start having run first. PlayFab calls OnLoginResult or
 * OnPlayFabError once the request finishes, and MsgDone hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;

public class Connect : MonoBehaviour
{
    private InputField m_InputId;
    private InputField m_InputPw;
    private GameObject m_Msg;
    private Text m_MsgText;

    private Text m_DebugTest;

    /// <summary>
    /// Awake runs before Start, so the global title id is set before the login button can send a
    /// request.
    /// </summary>
    private void Awake()
    {
        //! PlayFab
        PlayFab.PlayFabSettings.TitleId = "YOUR_TITLE_ID";
    }

    void Start()
    {
        m_InputId = transform.FindChild("Panel_Enter/Panel_Input_ID/InputField_ID").GetComponent<InputField>();
        m_InputPw = transform.FindChild("Panel_Enter/Panel_Input_PW/InputField_PW").GetComponent<InputField>();

        m_Msg = transform.FindChild("Panel_Message").gameObject;
        m_MsgText = m_Msg.transform.FindChild("Text").GetComponent<Text>();

        m_DebugTest = transform.FindChild("Text_Debug").GetComponent<Text>();
    }

    public void OnClickLogin()
    {
        SoundMgr.Instance.ClickOption();

        // The field texts are sent exactly as typed, with no local check for empty input. Any
        // rejection comes back through OnPlayFabError.
        var request = new LoginWithPlayFabRequest
        {
            Username = m_InputId.text,
            Password = m_InputPw.text,
            TitleId = "YOUR_TITLE_ID"
        };
        PlayFab.PlayFabClientAPI.LoginWithPlayFab(request, OnLoginResult, OnPlayFabError);

    }

    private void onLoginSuccess(LoginResult result)
    {
    }

    // Register to Server
    public void OnClickRegister()
    {
    }

    public void OnLoginResult(PlayFab.ClientModels.LoginResult result)
    {
        Debug.Log("OnLoginResult - login succeeded");
        // Mirrors the log line on screen so the result can be seen without a console.
        m_DebugTest.text = "OnLoginResult - login succeeded";

        // 로컬 데이터를 불러온다
        DataManager.Instance.LoadData();

        // Runs only after LoadData, so the lobby opens with local data already loaded.
        Loading.Instance.LoadScene("Scene_Lobby");
    }

    private void OnPlayFabError(PlayFab.PlayFabError error)
    {
        // The panel is shown first and stays up for every error branch until MsgDone hides it.
        m_Msg.SetActive(true);

        Debug.Log("OnPlayFabError :" + error.ErrorMessage.ToString());
        m_DebugTest.text = "OnPlayFabError :" + error.ErrorMessage.ToString();

        // Password is tested before Username, so when the details name both fields the player sees
        // invalidPassword. The && keeps ErrorDetails from being read unless the code is
        // InvalidParams.
        if (error.Error == PlayFab.PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
        {
            m_MsgText.text = "invalidPassword";
        }
        else if (error.Error == PlayFab.PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username"))
        {
            m_MsgText.text = "invalidUsername";
        }
        else if (error.Error == PlayFab.PlayFabErrorCode.AccountNotFound)
        {
            m_MsgText.text = "accountNotFound";
        }
        else if (error.Error == PlayFab.PlayFabErrorCode.AccountBanned)
        {
            m_MsgText.text = "accountBanned";
        }
        else if (error.Error == PlayFab.PlayFabErrorCode.InvalidUsernameOrPassword)
        {
            m_MsgText.text = "wrongPassword";
        }
        else
        {
            // Any error code not matched above ends here.
            m_MsgText.text = "Unknown Error.";
        }
    }

    public void MsgDone()
    {
        m_Msg.SetActive(false);
    }
}
