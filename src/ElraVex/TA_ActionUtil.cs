/*
 * Shared data for action editors. It holds key-name lists built on first read, a helper that
 * spawns a drag copy of a prefab on the editor canvas, and fixed lists of localization keys for
 * dropdown fields. One example is ClockwiseKeyList, whose order RotateAroundYAction relies on.
 */
namespace ElraVex
{
    using System.Collections.Generic;
    using UnityEngine;
    using EvraNor.VMAction;

    public static class TA_ActionUtil
    {
        public static List<string> KeyCodeList
        {
            get
            {
                if (_keyCodeList == null)
                {
                    _keyCodeList = new List<string>();
                    // The loops rely on A to Z and Alpha0 to Alpha9 being consecutive KeyCode
                    // values. They give 26 letters, then 10 digits, then Space and Return: 38
                    // names such as "A", "Alpha0" and "Return".
                    for (KeyCode i = KeyCode.A; i <= KeyCode.Z; i++)
                    {
                        _keyCodeList.Add(i.ToString());
                    }

                    for (KeyCode i = KeyCode.Alpha0; i <= KeyCode.Alpha9; i++)
                    {
                        _keyCodeList.Add(i.ToString());
                    }

                    _keyCodeList.Add(KeyCode.Space.ToString());
                    _keyCodeList.Add(KeyCode.Return.ToString());
                }
                return _keyCodeList;
            }
        }

        /// <summary>
        /// Null until KeyCodeList is first read; after that the same list instance is returned each
        /// time.
        /// </summary>
        static List<string> _keyCodeList = null;

        static List<string> _keyCodeStringKeyList = null;

        public static List<string> KeyCodeStringKeyList
        {
            get
            {
                if (_keyCodeStringKeyList == null)
                {
                    _keyCodeStringKeyList = new List<string>();
                    foreach (var item in KeyCodeList)
                    {
                        // Keeps the same order and count as KeyCodeList, so indices match; for
                        // example "A" becomes "K_A".
                        _keyCodeStringKeyList.Add("K_" + item);
                    }
                }

                return _keyCodeStringKeyList;
            }
        }


        public static GameObject CreateDragObject(GameObject prefab)
        {
            var dragObj = GameObject.Instantiate(prefab, TA_Editor.Instance.CanvasRectTrans);
            
            //让所有图片都不可点击
            var graphics = dragObj.GetComponentsInChildren<UnityEngine.UI.Graphic>();
            foreach (var item in graphics)
            {
                // With raycastTarget off, the dragged copy does not catch pointer events, so
                // targets beneath it can still be hit.
                item.raycastTarget = false;
            }

            return dragObj;
        }

        public static List<string> DirectionList = new List<string>()
        {
            "Frontward","Backward"
        };

        public static List<string> DirectionKeyList = new List<string>()
        {
            "Key_Frontward","Key_Backward"
        };

        /// <summary>
        /// Order matters: RotateAroundYAction reads index 0 as clockwise and 1 as counterclockwise.
        /// </summary>
        public static List<string> ClockwiseKeyList = new List<string>()
        {
            "Key_Clockwise","Key_AClockwise"
        };

        public static List<string> CompareKeyList = new List<string>()
        {
            "Key_LessThan","Key_MoreThan"
        };

        public static List<string> VariableCompreKeyList = new List<string>()
        {
            "Field_More","Field_MoreEqual","Field_Equal","Field_Less","Field_LessEqual"
        };




    }
}
