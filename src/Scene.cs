using UnityEngine;

// 스테이지가 끝난 뒤 돌아가는 씬 (맵 선택)
public enum Scene
{
	SCENE_MAIN = (int)GameDefine.eSceneID.eMapSelect,
}
