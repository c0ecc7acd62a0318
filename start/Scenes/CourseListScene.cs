/*
 * Builds the course-list scene in code. It adds the world-map managers and a canvas holding
 * CourseView with its header texts, row root, row description and back button. It registers a
 * CourseItem prefab builder under a resource name, so the view's row template comes from
 * Resources.Load. The static flag limits the registration to the first Build of the process.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Scene CourseList: CourseView with the venue header, the course rows (CourseItem prefab) and
    /// the back button.
    /// </summary>
    public static class CourseListScene
    {
        /// <summary>
        /// Set on the first Build, so a later rebuild of the scene does not register CourseItem a
        /// second time.
        /// </summary>
        static bool registered;

        public static void Build()
        {
            var kit = new SceneKit();
            WorldMapScene.AddManagers(kit);
            if (!registered)
            {
                registered = true;
                Resources.RegisterPrefab("CourseItem", CourseItemPrefab);
            }
            GameObject canvas = kit.Canvas("Canvas");
            CourseView view = SceneKit.Child<CourseView>(canvas, "CourseView");
            GameObject go = view.gameObject;
            view.imgCourseIcon = SceneKit.Child<Image>(go, "imgCourseIcon");
            view.textCourseName = SceneKit.Child<Text>(go, "textCourseName");
            view.textCourseDifficulty = SceneKit.Child<Text>(go, "textCourseDifficulty");
            view.textCourseDes = SceneKit.Child<Text>(go, "textCourseDes");
            view.courseListRoot = SceneKit.Child(go, "courseListRoot", true, typeof(RectTransform)).transform;
            view.textCourseItemDes = SceneKit.Child<Text>(go, "textCourseItemDes");
            // This load runs after the registration above, so the name CourseItem already resolves
            // when it is looked up.
            view.courseItemPrefab = Resources.Load<GameObject>("CourseItem");
            Button back = WorldMapScene.Btn(go, "BackBtn", "KEY_HOME");
            // The back button, labelled with key KEY_HOME, calls view.GoBack.
            back.onClick.AddPersistentListener(new System.Action(view.GoBack));
            kit.Finish();
        }

        /// <summary>
        /// One course row: a click selects it, its enter button enters it.
        /// </summary>
        static GameObject CourseItemPrefab()
        {
            GameObject go = new GameObject("CourseItem", typeof(RectTransform));
            CourseItem item = go.AddComponent<CourseItem>();
            item.imgBG = go.AddComponent<Image>();
            // The whole row is a button whose click selects the course; the Enter button below is
            // a separate child that enters it.
            Button select = go.AddComponent<Button>();
            select.onClick.AddPersistentListener(new System.Action(item.OnSelect));
            item.textCourseIndex = SceneKit.Child<Text>(go, "textCourseIndex");
            item.textCourseName = SceneKit.Child<Text>(go, "textCourseName");
            Button enter = WorldMapScene.Btn(go, "EnterBtn", "KEY_START");
            enter.onClick.AddPersistentListener(new System.Action(item.Enter));
            return go;
        }
    }
}
