using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Runs the player loop, builds the registered scenes and carries out typed commands.
    /// </summary>
    public static class Host
    {
        static bool initialized;

        /// <summary>
        /// Registers the scenes and prefabs and runs the [RuntimeInitializeOnLoadMethod] methods, once.
        /// </summary>
        public static void Init()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            Scenes.Register();
            foreach (MethodInfo method in typeof(TA_ProjectManager).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)))
            {
                method.Invoke(null, null);
            }
        }

        /// <summary>
        /// Loads the scene, then reads commands until quit, end of input or the program quits.
        /// </summary>
        public static void Run(string scene, TextReader commands, TextWriter output)
        {
            Load(scene);
            string line;
            while (!Application.QuitRequested && (line = commands.ReadLine()) != null)
            {
                if (!Execute(line, output))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Starts from a clean engine and builds the named scene, running its first frame.
        /// </summary>
        public static void Load(string scene)
        {
            Init();
            EngineLoop.Reset();
            SceneManager.LoadScene(scene);
            Step(2);
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
            }
        }

        public static void Wait(float seconds)
        {
            Step(Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameStep)));
        }

        /// <summary>
        /// Carries out one typed command; false when the program should end.
        /// </summary>
        public static bool Execute(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            string[] parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            try
            {
                switch (parts[0])
                {
                    case "show":
                        ScreenPrinter.Print(output);
                        return true;
                    case "click":
                        Click(Find(arg));
                        break;
                    case "type":
                        string[] typed = arg.Split(new[] { ' ' }, 2);
                        Type(Find(typed[0]), typed.Length > 1 ? typed[1] : string.Empty);
                        break;
                    case "key":
                        KeyCode key = ParseKey(arg);
                        Input.SetKey(key, true);
                        Step(1);
                        Input.SetKey(key, false);
                        break;
                    case "hold":
                        Input.SetKey(ParseKey(arg), true);
                        break;
                    case "release":
                        Input.SetKey(ParseKey(arg), false);
                        break;
                    case "axis":
                        int space = arg.LastIndexOf(' ');
                        Input.SetAxis(arg.Substring(0, space), float.Parse(arg.Substring(space + 1), CultureInfo.InvariantCulture));
                        break;
                    case "slide":
                        // As a drag of the slider's handle: the value changes and onValueChanged fires.
                        int gap = arg.LastIndexOf(' ');
                        Find(arg.Substring(0, gap)).GetComponent<Slider>().value = float.Parse(arg.Substring(gap + 1), CultureInfo.InvariantCulture);
                        break;
                    case "drag":
                        string[] ends = arg.Split(' ');
                        Drag(Find(ends[0]), Find(ends[1]));
                        break;
                    case "wait":
                        Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                        return !Application.QuitRequested;
                    case "quit":
                        return false;
                    default:
                        output.WriteLine("unknown command: " + parts[0]);
                        return true;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                output.WriteLine(e.Message);
                return true;
            }
            Step(2);
            return !Application.QuitRequested;
        }

        static KeyCode ParseKey(string name)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        /// <summary>
        /// Finds an active object by name or by an a/b/c path ending, searching depth first.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject root in GameObject.AllRoots.ToList())
            {
                GameObject found = Find(root.transform, names);
                if (found != null)
                {
                    return found;
                }
            }
            throw new ArgumentException("no active object " + path);
        }

        static GameObject Find(Transform t, string[] names)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            if (Matches(t, names))
            {
                return t.gameObject;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = Find(t.GetChild(i), names);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A path part is a name, or name#k for the k-th active sibling of that name.
        /// </summary>
        static bool Matches(Transform t, string[] names)
        {
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                string[] part = names[i].Split('#');
                if (t == null || t.name != part[0])
                {
                    return false;
                }
                if (part.Length > 1 && SiblingNumber(t) != int.Parse(part[1]))
                {
                    return false;
                }
            }
            return true;
        }

        static int SiblingNumber(Transform t)
        {
            if (t.parent == null)
            {
                return 1;
            }
            int number = 0;
            for (int i = 0; i < t.parent.childCount; i++)
            {
                Transform sibling = t.parent.GetChild(i);
                if (sibling.name == t.name && sibling.gameObject.activeInHierarchy)
                {
                    number++;
                }
                if (sibling == t)
                {
                    break;
                }
            }
            return number;
        }

        /// <summary>
        /// A click: pointer events on UI objects, mouse messages on objects with a collider.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (target.GetComponent<Collider>() != null && target.GetComponent<RectTransform>() == null)
            {
                if (Camera.main != null)
                {
                    Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                }
                Input.SetMouseButton(0, true);
                target.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                Step(1);
                Input.SetMouseButton(0, false);
                target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (EventSystem.current != null)
            {
                EventSystem.current.Click(target);
            }
        }

        /// <summary>
        /// Types into an input field as a user would, then ends the edit.
        /// </summary>
        public static void Type(GameObject target, string text)
        {
            InputField field = target.GetComponent<InputField>();
            if (field == null)
            {
                throw new ArgumentException(target.name + " is not an input field");
            }
            field.text = string.Empty;
            field.TypeText(text);
            field.EndEdit();
        }

        /// <summary>
        /// Drags one object onto another: press, begin drag, drag, drop, end drag.
        /// </summary>
        public static void Drag(GameObject source, GameObject target)
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.Drag(source, target, () => Step(1));
            }
        }
    }
}
