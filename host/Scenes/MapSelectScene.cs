// Scene 2, map select: Panel_Stage with ChapterSelect, its stage list, stage info, map and reward
// panels, the chapters' stage data, and the camera whose move clip opens Panel_Stage.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the map-select scene. It first makes Panel_Stage with an Animator, seven stage slots,
    /// and the info, map and reward texts. It then fills a ChapterData tree with one titled object
    /// per chapter and one StageData per stage, hides that tree and adds ChapterSelect to the panel
    /// afterwards. Last come the loading canvas, the sound manager, and the main camera, whose
    /// Animator calls OnEventCameraMoveFinish at 1.5.
    /// </summary>
    public static class MapSelectScene
    {
        /// <summary>
        /// Indexed by chapter number minus one, so it needs at least as many entries as
        /// Scenes.StagesInChapter; a fifth chapter would throw IndexOutOfRangeException.
        /// </summary>
        static readonly Color[] s_ChapterColors = { Color.white, Color.yellow, new Color(1f, 0.5f, 0f), Color.red };

        public static void Build()
        {
            var panel = Kit.Obj("Panel_Stage");
            panel.Add<Animator>();
            // The slot count is fixed at seven and does not follow the chapters' stage counts.
            for (int i = 1; i <= 7; i++)
            {
                var slot = Kit.Obj("Panel_StageList/ScrollView/ScrollContent/Stage" + i, panel);
                Kit.Text(slot, "Text");
                Kit.Image(slot, "Lock");
            }
            Kit.Text(panel, "Panel_StageInfo/Alert/Text");
            Kit.Text(panel, "Panel_StageInfo/Time/Text");
            Kit.Text(panel, "Panel_Chapter/Chapter/Title");
            Kit.Text(panel, "Panel_MapImage/Grade");
            Kit.Image(panel, "Panel_MapImage/MapImage");
            Kit.Text(panel, "Panel_StageReward/Money/Text");

            // The chapters' data: a title each and a StageData a stage; the last stage of a chapter is a kill stage.
            var data = Kit.Obj("Panel_Chapter/Chapter/ChapterData", panel);
            // The loop runs once per entry of Scenes.StagesInChapter, and c starts at 1.
            for (int c = 1; c <= Scenes.StagesInChapter.Length; c++)
            {
                var chapter = Kit.Obj("Chapter" + c, data);
                Kit.Text(chapter, "Text", "Chapter " + c).color = s_ChapterColors[c - 1];
                int count = Scenes.StagesInChapter[c - 1];
                for (int s = 1; s <= count; s++)
                {
                    // These copies are taken on each pass, so the initializer keeps this stage's
                    // values even if it runs after the loop variable has moved on.
                    int chapterID = c, stage = s;
                    Kit.Obj("StageContent/Stage" + c + "_" + s, chapter).Add<StageData>(d =>
                    {
                        d.m_StageName = "Stage " + chapterID + "-" + stage;
                        d.m_ChpaterID = chapterID;
                        d.m_MapImg = new Sprite { name = "Map" + chapterID + "_" + stage };
                        // Worked example for chapter 2 with count 5: stages 1 to 4 get rank S,
                        // alert 5, time 0 and money 210 to 240. Stage 5 gets rank A, becomes a
                        // kill stage, and gets alert 0, time 180 and money 250.
                        d.m_ClearRank = stage == count ? "A" : "S";
                        d.m_IsKillStage = stage == count;
                        d.m_Alert = d.m_IsKillStage ? 0 : 3 + chapterID;
                        d.m_ClearTime = d.m_IsKillStage ? 120 + 30 * chapterID : 0;
                        d.m_ClearMoney = 100 * chapterID + 10 * stage;
                    });
                }
            }
            // Hidden once filled, so the stage objects exist only as data.
            data.Off();
            panel.Add<ChapterSelect>();

            Kit.Loading();
            Kit.SoundMgr();
            var camera = Kit.MainCamera().gameObject;
            camera.Add<AnimationEvent>();
            // The event goes on the clip named "" at time 1.5.
            camera.Add<Animator>().AddClipEvent("", 1.5f, "OnEventCameraMoveFinish");
        }
    }
}
