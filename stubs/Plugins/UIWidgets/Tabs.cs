// Stand-in for UIWidgets' Tabs and Tab (one button per tab; the selected tab's object is the only one shown).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    [Serializable]
    public class Tab
    {
        public string Name;
        public GameObject TabObject;
    }

    /// <summary>
    /// Start makes one Button per tab under Container (named after the tab, with a Text child
    /// showing the name) and selects the first tab. Selecting a tab activates its TabObject and
    /// deactivates the others'.
    /// </summary>
    public class Tabs : MonoBehaviour
    {
        public Transform Container;

        [SerializeField]
        Tab[] tabObjects = new Tab[0];

        class State
        {
            public bool Started;
            public readonly List<GameObject> Buttons = new List<GameObject>();
        }

        static readonly ConditionalWeakTable<Tabs, State> states = new ConditionalWeakTable<Tabs, State>();

        State S
        {
            get { return states.GetValue(this, _ => new State()); }
        }

        public Tab[] TabObjects
        {
            get { return tabObjects; }
            set
            {
                tabObjects = value ?? new Tab[0];
                if (S.Started)
                {
                    UpdateButtons();
                }
            }
        }

        public virtual void Start()
        {
            S.Started = true;
            UpdateButtons();
        }

        /// <summary>Shows the tab with that name (the first one, if several share it).</summary>
        public void SelectTab(string tabName)
        {
            int index = Array.FindIndex(tabObjects, tab => tab != null && tab.Name == tabName);
            if (index >= 0)
            {
                SelectTab(index);
            }
        }

        void SelectTab(int index)
        {
            for (int i = 0; i < tabObjects.Length; i++)
            {
                var tab = tabObjects[i];
                if (tab != null && tab.TabObject != null)
                {
                    tab.TabObject.SetActive(i == index);
                }
            }
        }

        void UpdateButtons()
        {
            foreach (var old in S.Buttons)
            {
                if (old != null)
                {
                    Destroy(old);
                }
            }
            S.Buttons.Clear();
            Transform parent = Container != null ? Container : transform;
            for (int i = 0; i < tabObjects.Length; i++)
            {
                if (tabObjects[i] == null)
                {
                    continue;
                }
                int index = i;
                string tabName = tabObjects[i].Name ?? string.Empty;
                var go = new GameObject(tabName, typeof(RectTransform));
                go.transform.SetParent(parent, false);
                var button = go.AddComponent<Button>();
                var label = new GameObject("Text", typeof(RectTransform));
                label.transform.SetParent(go.transform, false);
                label.AddComponent<Text>().text = tabName;
                button.onClick.AddListener(() => SelectTab(index));
                S.Buttons.Add(go);
            }
            if (tabObjects.Length > 0)
            {
                SelectTab(0);
            }
        }
    }
}
