/*
 * Writes a text outline of the active scene to a TextWriter: a header line with the scene name,
 * then a depth-first walk from each root object, indented two spaces per level. Each object's
 * children are first written into a buffer, so an object's line appears only when it shows
 * something itself or has a printed descendant; Describe decides what an object shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Prints what the screen shows: every active object with a text, input field, button, toggle,
    /// slider or image, indented by hierarchy.
    /// </summary>
    public static class ScreenPrinter
    {
        public static void Print(TextWriter output)
        {
            output.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
            foreach (GameObject root in GameObject.AllRoots.ToList())
            {
                Print(root.transform, 0, output);
            }
        }

        static bool Print(Transform t, int depth, TextWriter output)
        {
            // An inactive object is skipped together with all its descendants, since they are
            // inactive in the hierarchy too.
            if (!t.gameObject.activeInHierarchy)
            {
                return false;
            }
            string shown = Describe(t.gameObject);
            var below = new StringWriter();
            // An input field's children are not walked, so its text and placeholder children are
            // not listed; Describe prints the field's text instead.
            if (t.GetComponent<InputField>() == null)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    Print(t.GetChild(i), depth + 1, below);
                }
            }
            string children = below.ToString();
            // An object with nothing to show and no printed descendant leaves no line, so empty
            // containers drop out.
            if (shown == null && children.Length == 0)
            {
                return false;
            }
            output.WriteLine(new string(' ', depth * 2) + t.name + (shown == null ? string.Empty : " " + shown));
            output.Write(children);
            return true;
        }

        static string Describe(GameObject go)
        {
            var parts = new List<string>();
            InputField input = go.GetComponent<InputField>();
            if (input != null)
            {
                // A password field prints one star per character, so "abc" shows as ***.
                string text = input.inputType == InputField.InputType.Password ? new string('*', input.text.Length) : input.text;
                parts.Add("[input \"" + text + "\"" + (input.interactable ? string.Empty : " disabled") + "]");
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                parts.Add(button.interactable ? "[button]" : "[button disabled]");
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                parts.Add("[toggle " + (toggle.isOn ? "on" : "off") + "]");
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // Invariant culture with at most two decimals: 0.5 prints 0.5, 1 prints 1 and
                // 0.333 prints 0.33.
                parts.Add("[slider " + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]");
            }
            Text label = go.GetComponent<Text>();
            // A Text on the input field's own object is not printed, empty texts are skipped, and
            // newlines become \n so each object stays on one line.
            if (label != null && input == null && !string.IsNullOrEmpty(label.text))
            {
                parts.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
            }
            // [image] is added only when nothing else was, so a button with an Image background
            // prints [button] alone.
            if (parts.Count == 0 && (go.GetComponent<Image>() != null || go.GetComponent<RawImage>() != null))
            {
                parts.Add("[image]");
            }
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }
    }
}
