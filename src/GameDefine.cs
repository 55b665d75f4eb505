/*
 * Groups game-wide timing intervals, the system language and the scene identifiers.
 */
using UnityEngine;

public class GameDefine : MonoBehaviour {

	public const float	CANVAS_UPDATE_TIME = 0.05f;
	public const float	ACTION_UPDATE_TIME = 0.1f;
	public const float	UPDATE_TIME = 0.001f;
	public const float	CHECK_TIME = 0.2f;
	public static SystemLanguage SysLanguage;		
	public enum eSceneID
	{
		/// <summary>
		/// Later members count up from 0, so eSkillTree equals 4.
		/// </summary>
		eLogin = 0,
		eLobby,
		eMapSelect,
		eShop,
		eSkillTree,
	}
}
