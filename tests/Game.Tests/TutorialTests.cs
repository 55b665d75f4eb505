// The tutorial stages: the first login's lesson 1-1, Next and Prev, the lessons of Stage1_2..1_6
// and Stage3_3 run to their end, and the bomb lesson's stage clear.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Each test enters a tutorial stage and plays it through by tapping, clicking and waiting,
    /// checking the step title and panel visibility as it goes. Several steps play a camera move
    /// with Next hidden and then advance on their own.
    /// </summary>
    public class TutorialTests
    {
        static string Title => Play.Text("GameUI/Tutorail_Panel/Image/Title/Text");
        static bool NextShown => Play.Shown("GameUI/Tutorail_Panel/Image/Next_Button");
        static void Next() => Play.Run("click GameUI/Tutorail_Panel/Image/Next_Button");
        /// <summary>
        /// The bool parameter IsTutorialN picks the camera move for a lesson. Once a move ends, the
        /// animator is found disabled.
        /// </summary>
        static Animator CameraAni => GameObject.Find("MultipurposeCameraRig").GetComponent<Animator>();
        static ResultBrige Safe => Object.FindObjectOfType<ResultBrige>();
        static string Notice => Play.Text("GameUI/Notice_Panel/Notice/Notice_Panel/UIPanel/Text");
        // Select the survivor by tapping it, then tap where it should go until it is there (a
        // survivor is an NPC too and may wander off).
        static void Walk(Transform survivor, float x, float z, Func<bool> done = null)
        {
            // The default target has y 0, so the survivor's height counts toward the 0.5 limit.
            done ??= () => (survivor.position - new Vector3(x, 0, z)).magnitude < 0.5f;
            // At most 100 rounds of 0.2 seconds, about 20 seconds of play, before the final assert
            // fails.
            for (int i = 0; i < 100 && !done(); i++)
            {
                var cur = Object.FindObjectOfType<ControllerManager>().m_CurPlayer;
                // A ground tap moves only the selected survivor, so the survivor is reselected
                // whenever the selection is lost or rests on another survivor.
                if (cur == null || cur.transform != survivor) Tap(survivor.position);
                Tap(new Vector3(x, 0, z));
                Play.Wait(0.2f);
            }
            Assert.True(done());
        }

        // A returning player with the starter items, in the stage that the map select's Play would load.
        static void Enter(int chapter, int stage) => Play.EnterStage(chapter, stage);
        /// <summary>
        /// First throws when no Enemy is left.
        /// </summary>
        static Enemy Nearest(Transform t) => Object.FindObjectsOfType<Enemy>().OrderBy(z => (z.transform.position - t.position).magnitude).First();
        // The selected survivor shoots that zombie until it is down.
        static void Shoot(Enemy zombie)
        {
            // Up to 300 taps 0.1 seconds apart, about 30 seconds. If the zombie never goes down,
            // the loop just ends and the later asserts catch it.
            for (int i = 0; i < 300 && zombie.m_AIState.m_AniState != AIData.eAniState.DOWN; i++) { Tap(zombie.transform.position); Play.Wait(0.1f); }
        }

        [Fact]
        public void TheFirstLoginsLessonAdvancesAsThePlayerDoesWhatEachStepAsksAndIsSaved()
        {
            Play.Start();
            Play.Wait(3);
            Assert.Equal("Stage1_1", Play.Scene);
            Assert.Equal("Mission", Title);
            Next();
            Assert.Equal("Safe zone", Title);
            Assert.True(CameraAni.GetBool("IsTutorial1") && !NextShown);
            // The Safe zone camera move takes about seven seconds, after which the step has moved
            // on to Move by itself.
            Play.Wait(7.1f);
            Assert.Equal("Move", Title);
            Assert.False(CameraAni.enabled);
            var markers = new[] { "Marker1", "Marker2", "Marker3", "Marker4" }.Select(m => Play.Find("Markers/" + m)).ToArray();
            // One marker is shown at a time, and reaching each walk target reveals the next.
            Assert.Equal(new[] { true, false, false, false }, markers.Select(m => m.activeSelf));
            var player = Survivors[0];
            Walk(player, 0, -12);
            Assert.Equal(new[] { false, true, false, false }, markers.Select(m => m.activeSelf));
            Walk(player, 8, -20);
            // These walks end on the title rather than on distance, since reaching the area is
            // what changes the step.
            Walk(player, -6, -28, () => Title == "Zombies");
            Assert.True(CameraAni.enabled && CameraAni.GetBool("IsSight") && NextShown);
            Next();
            Walk(player, 0, -40, () => Title == "Safe");
            Next();
            Assert.Equal("Camera", Title);
            Assert.True(Play.Shown("GameUI/Tutorail_Panel/Guide_Camera"));
            // The Camera step ends on the camera button, not on Next.
            Play.Run("send GameManager OnClickCameraButton\nwait 0.1");
            Assert.Equal("Survivors", Title);
            Next();
            Assert.True(markers[3].activeSelf);
            Walk(Survivors[1], 1, -40, () => Title == "Weapons");
            Play.Run("click MainInventory/Slots - Inventory/0/Item\nwait 0.1");
            Assert.Equal("Attack", Title);
            // By the Attack step, the lesson's progress is already saved as "1" under Tutorial.
            Assert.Equal("1", Backend.Saved()["Tutorial"]);
            var fence = Play.Find("AreaManager/Area1/DestroyObjects");
            Shoot(Nearest(Survivors[1]));
            Play.Wait(0.1f);
            // Unity's overloaded == reports a destroyed object as null, so this shows that killing
            // the nearest zombie removed the fence.
            Assert.True(fence == null);
            Assert.True(Play.Shown("GameUI/Tutorail_Panel"));
            // The lesson ends when the third survivor reaches the safe spot. ResultBrige then
            // counts three and the result panel follows 1.2 seconds later.
            Walk(Survivors[2], -1, -40, () => !Play.Shown("GameUI/Tutorail_Panel"));
            Assert.Equal(3, Safe.m_Count);
            Assert.Equal("Mission Complete", Notice);
            Play.Wait(1.2f);
            Assert.True(Play.Shown("GameUI/ResultPanel"));
            Assert.Empty(Engine.Errors);
            // Starting again without a reset keeps the saved progress, so this login opens the
            // lobby.
            Play.Start(reset: false);
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
        }

        [Fact]
        public void NextAndPrevMoveBetweenStepsAndAFinishedStepPressesNextItself()
        {
            Enter(1, 3);
            Assert.Equal("Mission", Title);
            Next();
            Assert.Equal("Zombies", Title);
            Assert.True(CameraAni.GetBool("IsTutorial3") && !NextShown);
            // After Prev, Mission does not advance by itself over seven seconds. Next restarts the
            // camera step, which advances after 6.1 seconds.
            Play.Run("click GameUI/Tutorail_Panel/Image/Prev_Button\nwait 7");
            Assert.Equal("Mission", Title);
            Assert.True(NextShown);
            Next();
            Assert.Equal("Zombies", Title);
            Play.Wait(6.1f);
            Assert.Equal("Zombie attack", Title);
            Assert.False(CameraAni.enabled);
            Assert.True(NextShown && Play.Shown("GameUI/Tutorail_Panel/Guide_Hp"));
            Next();
            Assert.False(Play.Shown("GameUI/Tutorail_Panel"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheLessonsOfTheEarlyStagesAndStage3_3RunToTheirEndAndOtherStagesHaveNone()
        {
            // Stage 3-4 has no lesson: the panel stays hidden and Data has no children.
            Enter(3, 4);
            Assert.False(Play.Shown("GameUI/Tutorail_Panel"));
            Assert.Equal(0, Play.Find("GameUI/Tutorail_Panel/Data").transform.childCount);
            Enter(1, 5);
            Next();
            Assert.True(CameraAni.GetBool("IsTutorial5") && !NextShown);
            // Lesson 1-5 has two timed steps of about nine seconds. The second clears the camera
            // bool and hides Next.
            Play.Wait(9.1f);
            Assert.Equal("New zombie", Title);
            Assert.False(CameraAni.GetBool("IsTutorial5") || NextShown);
            Play.Wait(9.1f);
            Assert.Equal("Attack", Title);
            Next();
            Assert.False(CameraAni.enabled || Play.Shown("GameUI/Tutorail_Panel"));

            Enter(1, 6);
            Next();
            Assert.True(CameraAni.GetBool("IsTutorial6") && !NextShown);
            Play.Wait(9.1f);
            // Lesson 1-6 ends on its own once its single camera move finishes.
            Assert.False(CameraAni.enabled || Play.Shown("GameUI/Tutorail_Panel"));

            Enter(1, 2);
            var marker = Play.Find("AreaManager/Area1/Target");
            Next();
            Assert.True(CameraAni.GetBool("IsTutorial2") && marker.activeSelf);
            var player = Survivors[0];
            Walk(player, 25, -10, () => Title == "Attack");
            Assert.False(marker.activeSelf);
            Next();
            Assert.True(Play.Shown("GameUI/Tutorail_Panel/Guide_Knife") && Play.Shown("GameUI/Tutorail_Panel/CoverImage"));
            // Selecting the knife in slot 2 dismisses the guide and the cover. Slot 0 is then
            // chosen again so the zombie can be shot.
            Play.Run("click MainInventory/Slots - Inventory/2/Item\nwait 0.1");
            Assert.False(Play.Shown("GameUI/Tutorail_Panel/Guide_Knife") || Play.Shown("GameUI/Tutorail_Panel/CoverImage"));
            Play.Run("click MainInventory/Slots - Inventory/0/Item");
            Shoot(Nearest(player));
            Play.Wait(0.1f);
            Assert.Equal("Knife", Title);
            Next(); Next();
            Assert.False(Play.Shown("GameUI/Tutorail_Panel"));

            // Stage 3-3 reuses the IsTutorial2 move, then turns on the Assassin skill, and the
            // stage clears at the safe zone.
            Enter(3, 3);
            Next();
            Assert.True(CameraAni.GetBool("IsTutorial2"));
            Play.Wait(5.1f);
            Assert.Equal("Survival kit", Title);
            Assert.False(CameraAni.enabled || Play.Shown("GameUI/Tutorail_Panel/Image"));
            Assert.True(((PlayerSkillData)PlayerStats.Instance.m_SkillTable["Assassin"]).m_SkillActive);
            marker = Play.Find("AreaManager/Area1/Target");
            Walk(Survivors[0], 25, -10, () => !marker.activeSelf);
            Walk(Survivors[0], 0, -40, () => Safe.m_IsFinish);
            Assert.Equal("Mission Complete", Notice);
            Play.Wait(1.2f);
            Assert.True(Play.Shown("GameUI/ResultPanel"));
            Assert.Empty(Engine.Errors);
        }

        // Lesson 1-4 clears the stage once every zombie is dead (while three survivors live); the
        // notice and the result come once, so the notice goes after its 3 seconds.
        [Fact]
        public void InTheBombLessonKillingEveryZombieClearsTheStageOnce()
        {
            Enter(1, 4);
            Next();
            Assert.Equal("Bomb", Title);
            Assert.True(CameraAni.GetBool("IsTutorial3") && !NextShown);
            Play.Wait(6.1f);
            Assert.False(CameraAni.enabled);
            Assert.Equal("Set the bomb", Title);
            Next();
            Assert.False(Play.Shown("GameUI/Tutorail_Panel/Image"));
            // Survivor 0 is selected by tapping it before its slot 0 item is chosen.
            Tap(Survivors[0].position);
            Play.Run("click MainInventory/Slots - Inventory/0/Item");
            // The zombie list is taken once, so only zombies present at this moment are shot.
            foreach (var z in Object.FindObjectsOfType<Enemy>()) Shoot(z);
            Play.Wait(0.5f);
            Assert.Equal((0, 3), (GameUI.Instance.m_ZombieNum, GameUI.Instance.m_Survivor));
            Assert.Equal("Mission Complete", Notice);
            Play.Wait(1.2f);
            Assert.True(Play.Shown("GameUI/ResultPanel"));
            Play.Wait(3);
            Assert.False(Play.Shown("GameUI/Notice_Panel/Notice"));
            Assert.Empty(Engine.Errors);
        }
    }
}
