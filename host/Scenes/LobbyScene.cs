// Scene 1, the lobby: Photon_Lobby with its exit dialog, share window and gold message, the main
// camera with its Animator, and the sound manager.
using UnityEngine;

namespace Host
{
    public static class LobbyScene
    {
        public static void Build()
        {
            var lobby = Kit.Obj("Photon_Lobby");
            Kit.Text(lobby, "Canvas/Panel_Exit/Text", "게임을 종료하시겠습니까?");
            Kit.Text(lobby, "Canvas/ShareWin/BGText");
            foreach (var button in new[] { "FaceBook", "Twitter", "UnityAds" })
                Kit.Image(lobby, "Canvas/ShareWin/" + button + "/CoverImg").gameObject.Off();
            Kit.Text(lobby, "Canvas/Panel_GetGold/Text_Gold");
            lobby.Add<Photon_Lobby>(l =>
            {
                l.m_SocialGoldMin = 300; l.m_SocialGoldMax = 500;
                l.m_MovieGoldMin = 100; l.m_MovieGoldMax = 200;
            });
            Kit.SoundMgr();
            Kit.MainCamera().gameObject.Add<Animator>();
        }
    }
}
