/*
 * Registers a PlayFab account from id, password and email fields. On success it sets the title
 * display name to the returned username and swaps back to the login panel. Failures are mapped to
 * short labels. The isEmail flag gates registration; it starts true and changes only when
 * validateEmail runs the regex.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System.Text.RegularExpressions;


public class PlayFabRegisterUser : MonoBehaviour {

	public string titleId;
	const string pattern = @"^([0-9a-zA-Z]([\+\-_\.][0-9a-zA-Z]+)*)+@(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]*\.)+[a-zA-Z0-9]{2,17})$";

	public InputField inputId;
	public InputField inputPw;
	public InputField inputEmail;

	public Text errorLabel;

	bool isEmail = true;

	public GameObject registePanel;
	public GameObject loginPanel;

    public void OnClickRigiste()
	{
		// A failed check returns silently, without setting the error label.
		if (!isEmail)
		{
			return; 
		}
		
		PlayFabClientAPI.RegisterPlayFabUser(new RegisterPlayFabUserRequest()
		{
			Username = inputId.text,
            Password = inputPw.text,
			Email = inputEmail.text,
			TitleId = titleId.ToString()
		},
		OnRegisterResult,
		OnPlayFabError);
		
	}
		
	public void OnRegisterResult(RegisterPlayFabUserResult result)
	{
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = result.Username
        },
        NameUpdated,
        OnPlayFabError);
		
        // The panels swap at once, without waiting for the display-name update to finish.
        loginPanel.SetActive(true);
        registePanel.SetActive(false);
	}
	
	public void NameUpdated(UpdateUserTitleDisplayNameResult result)
	{
		Debug.Log(("Name "+result.DisplayName+ " updated"));
	}
	
	void validateEmail()
	{
		isEmail = Regex.IsMatch(inputEmail.text, pattern);
	}
		
	void OnPlayFabError(PlayFabError error)
	{
		Debug.Log("OnPlayFabError :" + error.ErrorMessage.ToString());
		
		// A password error takes priority when both fields are named; other codes map as in the
		// login screen.
		if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
		   errorLabel.text = "invalidPassword";
		else if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username"))
		   errorLabel.text = "invalidUsername";
		else if (error.Error == PlayFabErrorCode.AccountNotFound)
			errorLabel.text =  "accountNotFound";
		else if (error.Error == PlayFabErrorCode.AccountBanned)
			errorLabel.text =  "accountBanned";
		else if (error.Error == PlayFabErrorCode.InvalidUsernameOrPassword)
			errorLabel.text = "wrongPassword";
		else
			errorLabel.text = "Unknown Error.";

	}
	
}
