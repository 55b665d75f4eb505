// The tutorial stages (Stage1_1..Stage1_6 and Stage3_3): the Tutorail_Panel switched on, its Next
// and Prev buttons wired, and its steps under Data, one child a step, each a Lesson with its texts
// and the markers or guides it shows; the camera rig's Animator, whose bools the camera steps set.
// The camera steps of Stage1_4 and Stage1_6 are LessonBomb and LessonMove, their inspector fields
// holding the same animation and time. Markers start shown (a lesson finds its Target in Awake);
// the first step's Reset, at the first Next, hides those it holds. Stage1_1 also has the
// TutorialFence that the lessons look up.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Works only in the tutorial stages. It finds Tutorail_Panel under GameUI, wires its Next and
    /// Prev buttons to the Tutorial component and gives the camera rig an Animator. It then appends
    /// Lesson steps under the panel's Data child in the order they are shown, and switches the
    /// panel on at the end. Each switch case picks the stage's Lesson type and the objects each
    /// step points at. A few steps also get a camera animation name and time. GameUI,
    /// MultipurposeCameraRig and AreaManager/Area1/Target must exist in the stage, since a null
    /// from GameObject.Find throws here.
    /// </summary>
    public static class TutorialSteps
    {
        public static void Build(int chapter, int stage)
        {
            // Every other stage leaves the panel as it is.
            if (!(chapter == 1 && stage <= 6 || chapter == 3 && stage == 3)) return;
            // Transform.Find also reaches inactive children, which GameObject.Find does not, so
            // the panel can start inactive until the end of this method.
            var panel = GameObject.Find("GameUI").transform.Find("Tutorail_Panel").gameObject;
            var tutorial = panel.GetComponent<Tutorial>();
            Kit.Button(panel, "Image/Next_Button").onClick.AddPersistentListener(tutorial, "OnClickNext");
            Kit.Button(panel, "Image/Prev_Button").onClick.AddPersistentListener(tutorial, "OnClickPrev");
            GameObject.Find("MultipurposeCameraRig").Add<Animator>();
            var data = panel.transform.Find("Data");
            // Area1's Target, the object that the steps of 1-2 and 3-3 point at.
            var kit = GameObject.Find("AreaManager").transform.Find("Area1/Target").gameObject;
            // Makes a hidden Guide_ image under the panel and returns its GameObject.
            GameObject Guide(string name) => Kit.Image(panel, "Guide_" + name).gameObject.Off();
            // Each step is named Step plus the current child count (Step0, Step1 and so on), so
            // names follow the order steps are added. The first three targets fill the three
            // target fields, further ones are ignored, and missing ones stay null.
            T Step<T>(string title, string body, params GameObject[] targets) where T : Lesson
            {
                var go = Kit.Obj("Step" + data.childCount, data);
                return go.Add<T>(l =>
                {
                    l.m_TitleTextEng = title; l.m_BodyTextEng = body;
                    l.m_TargetObj = targets.Length > 0 ? targets[0] : null;
                    l.m_TargetObj2 = targets.Length > 1 ? targets[1] : null;
                    l.m_TargetObj3 = targets.Length > 2 ? targets[2] : null;
                });
            }

            // Maps chapter and stage to one key, for example 1-4 to 14 and 3-3 to 33.
            switch (chapter * 10 + stage)
            {
                case 11:
                    // Marker1 to Marker3 form the path the survivor touches in order.
                    var root = Kit.Obj("Markers");
                    var markers = new[] { Marker(root, "Marker1", 0, -12), Marker(root, "Marker2", 8, -20), Marker(root, "Marker3", -6, -28) };
                    // Marker4 is at z -40 and is the marker that the safe-zone steps point at.
                    var safe = Marker(root, "Marker4", 0, -40);
                    Kit.Obj("TutorialFence");
                    // Passing the three-marker array fills all three target fields.
                    Step<Lesson1_1>("Mission", "Lead the survivors to the safe zone.", markers);
                    Step<Lesson1_1>("Safe zone", "Over there is the safe zone.", safe);
                    Step<Lesson1_1>("Move", "Tap the ground to walk there. Touch the markers in order.", markers);
                    Step<Lesson1_1>("Zombies", "A zombie that sees a survivor chases it.");
                    Step<Lesson1_1>("Safe zone", "Walk into the safe zone.");
                    Step<Lesson1_1>("Safe", "Every survivor has to reach it.");
                    Step<Lesson1_1>("Camera", "Press the camera button to switch survivors.", Guide("Camera"));
                    Step<Lesson1_1>("Survivors", "The selected survivor walks where you tap.");
                    Step<Lesson1_1>("Move", "Bring this survivor into the safe zone.", safe);
                    Step<Lesson1_1>("Weapons", "Press a gun in the inventory to draw it.", Guide("Gun"));
                    Step<Lesson1_1>("Attack", "Tap a zombie to shoot it, then bring the last survivor in.");
                    break;
                case 12:
                    Step<Lesson1_2>("Mission", "Find the marker.", kit);
                    Step<Lesson1_2>("Marker", "Walk to the marker.", kit);
                    Step<Lesson1_2>("Attack", "Zombies come for the survivors they see.");
                    Step<Lesson1_2>("Knife", "Press the knife in the inventory and kill a zombie.", Guide("Knife"));
                    Step<Lesson1_2>("Knife", "A knife from behind kills at once.");
                    Step<Lesson1_2>("Knife", "A zombie that sees you cannot be knifed.");
                    Step<Lesson1_2>("Go", "");
                    break;
                case 13:
                    Step<Lesson1_3>("Mission", "Survive the zombies.");
                    Step<Lesson1_3>("Zombies", "They are coming.");
                    Step<Lesson1_3>("Zombie attack", "A zombie's hit takes HP.", Guide("Hp"));
                    Step<Lesson1_3>("Go", "");
                    break;
                case 14:
                    Step<Lesson1_4>("Mission", "Clear the area.");
                    var bomb = Step<LessonBomb>("Bomb", "This is the area's bomb.");
                    // These fields hold the camera Animator bool to set and its time, as the
                    // file's opening comment describes.
                    bomb.m_CameraAni = "IsTutorial3"; bomb.m_AniTime = 6;
                    Step<Lesson1_4>("Set the bomb", "A survivor standing at the bomb sets it. Keep away from the blast.");
                    Step<Lesson1_4>("Go", "Kill every zombie.");
                    break;
                case 15:
                    Step<Lesson1_5>("Mission", "Survive the zombies.");
                    Step<Lesson1_5>("Zombies", "Look around.");
                    Step<Lesson1_5>("New zombie", "A new zombie.");
                    Step<Lesson1_5>("Attack", "Shoot it from afar.");
                    Step<Lesson1_5>("Go", "");
                    break;
                case 16:
                    Step<Lesson1_6>("Mission", "Reach the safe zone.");
                    var move = Step<LessonMove>("Way", "The way to the safe zone.");
                    // These are the same pair of settings as the bomb step's, held here under
                    // LessonMove's field names.
                    move.m_strAni = "IsTutorial6"; move.m_MoveTime = 9;
                    Step<Lesson1_6>("Go", "");
                    break;
                case 33:
                    Step<Lesson3_3>("Mission", "Find the survival kit.");
                    var look = Step<Lesson3_3>("Survival kit", "It lies at the marker.");
                    // Only this Lesson3_3 step gets a camera animation; the other steps keep the
                    // defaults.
                    look.m_AniNmae = "IsTutorial2"; look.m_AniTime = 5;
                    Step<Lesson3_3>("Survival kit", "Bring it to the safe zone.", kit);
                    Step<Lesson3_3>("Go", "");
                    break;
            }
            // Shown only once all of its steps exist.
            panel.SetActive(true);
        }

        /// <summary>
        /// Makes one trigger marker of stage 1-1 at (x, 0, z). It sits on the Ignore Raycast layer,
        /// which raycasts using the default layer mask skip.
        /// </summary>
        static GameObject Marker(GameObject root, string name, float x, float z)
        {
            var marker = Kit.Obj(name, root).At(x, 0, z).Layer("Ignore Raycast");
            // The box is 4 units on each side with its centre 2 units up, so it spans from ground
            // level to 4 units high.
            marker.Add<BoxCollider>(c => { c.isTrigger = true; c.center = new Vector3(0, 2, 0); c.size = new Vector3(4, 4, 4); });
            // Target is added after the collider has been set up.
            marker.Add<Target>();
            return marker;
        }
    }
}
