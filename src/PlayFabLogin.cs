/*
 * Logs a user into PlayFab with a username and password typed into the login panel. OnClickLogin
 * hides the panel and sends the request. Success goes to OnLoginResult, which loads the player's
 * data through DataManager. Failure goes to OnPlayFabError, which shows the panel again and maps
 * the error code to a short label. A second success path, onLoginSuccess, logs the advertising id,
 * requests a Photon authentication token and loads data once that token arrives; onLoginError
 * pairs with it and logs the HTTP code.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class PlayFabLogin : MonoBehaviour
{
    /// <summary>
    /// The title ID sent with every login request.
    /// </summary>
    public string TitleId;

    string playfabId;

    public InputField inputId;
    public InputField inputPw;

    public Text errorLabel;

    public GameObject registePanel;
    public GameObject loginPanel;

    public GameObject progress;
    public GameObject startButton;
    public GameObject skillButton;
    public GameObject shopButton;

    /// <summary>
    /// Default status text, replaced by the login success or error handlers.
    /// </summary>
    public string callStatus = "** PlayFab Console ** \n Run on an Android or iOS device to see automatic device ID authentication.";

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnClickRigistWindow()
    {
        SoundMgr.Instance.ClickOption();
        loginPanel.SetActive(false);
        registePanel.SetActive(true);
    }

    public void OnClickLogin()
    {
        SoundMgr.Instance.ClickOption();
        // The panel stays hidden while the request is pending; only the error handlers bring it
        // back.
        loginPanel.SetActive(false);

        PlayFabClientAPI.LoginWithPlayFab(new LoginWithPlayFabRequest()
        {
            Username = inputId.text,
            Password = inputPw.text,
            TitleId = TitleId.ToString()
        }, OnLoginResult, OnPlayFabError);
    }

    public void OnLoginResult(LoginResult result)
    {
        Debug.Log("OnLoginResult - result.SessionTicket" + result.SessionTicket.ToString());
        DataManager.Instance.LoadData();
    }

    void onLoginSuccess(LoginResult result)
    {
        playfabId = result.PlayFabId;
        string advertisingIdType;
        string advertisingIdValue;
        bool disableAdvertising = false;
        // disableAdvertising starts as false and is passed by ref, so it holds whatever the SDK writes into
        // it.
        PlayFabClientAPI.GetAdvertisingId(out advertisingIdType, out advertisingIdValue, ref disableAdvertising);
        callStatus = string.Format("PlayFab Authentication Successful!\nPlayer ID: " + result.PlayFabId, new object[0]) + "\nadvertisingIdType: " + advertisingIdType + "\nadvertisingIdValue: " + advertisingIdValue + "\ndisableAdvertising: " + disableAdvertising;
        Debug.Log(callStatus);        
        PlayFab.ClientModels.GetPhotonAuthenticationTokenRequest request = new PlayFab.ClientModels.GetPhotonAuthenticationTokenRequest();
        // The token request reuses OnPlayFabError, so a failure here also shows the login panel
        // again.
        PlayFabClientAPI.GetPhotonAuthenticationToken(request, OnPhotonAuthenticationSuccess, this.OnPlayFabError);
    }

    public void OnPhotonAuthenticationSuccess(PlayFab.ClientModels.GetPhotonAuthenticationTokenResult result)
    {
        Debug.Log("OnPhotonAuthenticationSuccess");
        DataManager.Instance.LoadData();
    }

    void ProgressCallback(bool result)
    {
    }

    void OnPlayFabError(PlayFabError error)
    {
        loginPanel.SetActive(true);
        Debug.Log("OnPlayFabError :" + error.ErrorMessage.ToString());
        // InvalidParams is split by which field ErrorDetails names. Password is checked first, so
        // an error naming both fields shows invalidPassword. Any code not listed falls through to
        // "Unknown Error."
        if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
            errorLabel.text = "invalidPassword";
        else if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username"))
            errorLabel.text = "invalidUsername";
        else if (error.Error == PlayFabErrorCode.AccountNotFound)
            errorLabel.text = "accountNotFound";
        else if (error.Error == PlayFabErrorCode.AccountBanned)
            errorLabel.text = "accountBanned";
        else if (error.Error == PlayFabErrorCode.InvalidUsernameOrPassword)
            errorLabel.text = "wrongPassword";
        else
            errorLabel.text = "Unknown Error.";
    }

    void onLoginError(PlayFabError error)
    {
        loginPanel.SetActive(true);
        // Formats the HTTP status and message as "Error {code}: {message}".
        callStatus = string.Format("Error {0}: {1}", error.HttpCode, error.ErrorMessage);
        Debug.Log(callStatus);
    }

}
