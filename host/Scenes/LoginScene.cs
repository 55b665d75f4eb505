// Scene 0, the login screen, and the login screens that no code loads (Scene_Connect).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class LoginScene
    {
        public static void Build()
        {
            var login = Kit.Obj("DeviceLogin");
            Kit.Text(login, "Canvas/Panel/Text");
            login.Add<DeviceLogin>();
            // The login screen shows the loading canvas: Loading.Start writes its tip there, and the version check opens in it.
            Kit.Obj("Canvas", Kit.Loading().gameObject).SetActive(true);
            Kit.EventSystem();
            Kit.SoundMgr();
            Kit.MainCamera();
        }

        // Connect (username and password), PlayFabLogin with its start button and PlayFabRegisterUser.
        public static void BuildConnect()
        {
            var connect = Kit.Obj("Connect");
            Kit.Input(connect, "Panel_Enter/Panel_Input_ID/InputField_ID");
            Kit.Input(connect, "Panel_Enter/Panel_Input_PW/InputField_PW");
            Kit.Text(connect, "Panel_Message/Text");
            Kit.Obj("Panel_Message", connect).Off();
            Kit.Text(connect, "Text_Debug");
            connect.Add<Connect>();

            var playFab = Kit.Obj("PlayFab");
            var loginPanel = Kit.Obj("LoginPanel", playFab);
            var registePanel = Kit.Obj("RegistePanel", playFab);
            playFab.Add<PlayFabLogin>(l =>
            {
                l.TitleId = "YOUR_TITLE_ID";
                l.inputId = Kit.Input(loginPanel, "InputField_ID");
                l.inputPw = Kit.Input(loginPanel, "InputField_PW");
                l.errorLabel = Kit.Text(playFab, "Text_Error");
                l.loginPanel = loginPanel;
                l.registePanel = registePanel;
            });
            playFab.Add<PlayFabRegisterUser>(r =>
            {
                r.titleId = "YOUR_TITLE_ID";
                r.inputId = Kit.Input(registePanel, "InputField_ID");
                r.inputPw = Kit.Input(registePanel, "InputField_PW");
                r.inputEmail = Kit.Input(registePanel, "InputField_Email");
                r.errorLabel = Kit.Text(registePanel, "Text_Error");
                r.loginPanel = loginPanel;
                r.registePanel = registePanel;
            });
            registePanel.Off();

            // PlayFabLogin's start button, wired to open the lobby once logged in.
            var start = Kit.Button(playFab, "Button_Start");
            start.onClick.AddPersistentListener(Kit.Loading(), "LoadScene", (int)GameDefine.eSceneID.eLobby);
            playFab.GetComponent<PlayFabLogin>().startButton = start.gameObject;
            Kit.EventSystem();
            Kit.SoundMgr();
            Kit.MainCamera();
        }
    }
}
