using ElraVex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The car program in scene ITEC: CarProgramManager with the car's actor and its program view.
    /// </summary>
    public static class CarProgramParts
    {
        static readonly string[] CarTabs = { "Event", "Car", "Control", "Operator", "Variable" };

        public static void Build(SceneKit kit, GameObject canvas)
        {
            kit.Root("TA_ProgramManager", typeof(TA_ProgramManager)).GetComponent<TA_ProgramManager>().currentAction = actionListType.car;
            kit.Root("TA_VMUpdater", typeof(TA_VMUpdater));

            // The program editor shows in the garage's code panel.
            UINode_MainMenu menu = canvas.GetComponentInChildren<UINode_MainMenu>(true);
            GameObject panel = menu != null && menu.objPanelCode != null ? menu.objPanelCode : canvas;
            TA_ProgramView view = ProgramEditorParts.Build(kit, panel, CarTabs);

            // The actor the car's blocks run on (CarProgramManager adds its TA_Actor at Start).
            CarProgramManager manager = kit.Root<CarProgramManager>("CarProgram");
            manager.programView = view;
            GameObject bar = view.transform.Find("view/ProgramBar").gameObject;
            Button save = SceneKit.Child(bar, "CarProgramSave", true, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            Place(save, 220);
            save.onClick.AddPersistentListener(new UnityAction<bool>(manager.Save), true);
            Button back = SceneKit.Child(bar, "CarProgramBack", true, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            Place(back, 320);
            back.onClick.AddPersistentListener(new UnityAction(manager.BackToWorldMap));
        }

        static void Place(Button button, float x)
        {
            RectTransform rt = (RectTransform)button.transform;
            rt.sizeDelta = new Vector2(80, 30);
            rt.anchoredPosition = new Vector2(x, 0);
        }
    }
}
