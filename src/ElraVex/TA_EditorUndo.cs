// Runtime-editor layer of the project: undo history.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Undo history of the scene editor: each record can be undone and redone. A new record drops
    /// the records that were undone before it.
    /// </summary>
    public static class TA_EditorUndo
    {
        private class Record
        {
            public Action Undo;
            public Action Redo;
        }

        private const int MaxRecords = 100;

        private static readonly List<Record> s_records = new List<Record>();
        // Number of records currently applied; the next Undo reverts s_records[s_applied - 1].
        private static int s_applied;

        public static event Action UndoCompleted;
        public static event Action RedoCompleted;
        public static event Action StateChanged;

        public static bool CanUndo
        {
            get { return s_applied > 0; }
        }

        public static bool CanRedo
        {
            get { return s_applied < s_records.Count; }
        }

        /// <summary>
        /// Records a change already made to the transform, from the given old values to its
        /// current position, rotation and scale.
        /// </summary>
        public static void RecordTransform(Transform target, Vector3 oldPosition, Quaternion oldRotation, Vector3 oldScale)
        {
            Vector3 newPosition = target.position;
            Quaternion newRotation = target.rotation;
            Vector3 newScale = target.localScale;
            Add(() => SetTransform(target, oldPosition, oldRotation, oldScale),
                () => SetTransform(target, newPosition, newRotation, newScale));
        }

        /// <summary>
        /// Records an object just created in the scene: undo hides it (hidden objects are not
        /// saved), redo shows it again.
        /// </summary>
        public static void RecordCreated(GameObject created)
        {
            Add(() =>
            {
                if (created == null)
                {
                    return;
                }
                if (TA_EditorSelection.activeGameObject == created)
                {
                    TA_EditorSelection.activeObject = null;
                }
                created.SetActive(false);
            },
            () =>
            {
                if (created != null)
                {
                    created.SetActive(true);
                }
            });
        }

        public static void Undo()
        {
            if (!CanUndo)
            {
                return;
            }
            s_applied--;
            s_records[s_applied].Undo();
            if (UndoCompleted != null)
            {
                UndoCompleted();
            }
        }

        public static void Redo()
        {
            if (!CanRedo)
            {
                return;
            }
            s_records[s_applied].Redo();
            s_applied++;
            if (RedoCompleted != null)
            {
                RedoCompleted();
            }
        }

        /// <summary>
        /// Forgets the whole history.
        /// </summary>
        public static void Purge()
        {
            s_records.Clear();
            s_applied = 0;
            RaiseStateChanged();
        }

        private static void Add(Action undo, Action redo)
        {
            s_records.RemoveRange(s_applied, s_records.Count - s_applied);
            s_records.Add(new Record { Undo = undo, Redo = redo });
            if (s_records.Count > MaxRecords)
            {
                s_records.RemoveAt(0);
            }
            s_applied = s_records.Count;
            RaiseStateChanged();
        }

        private static void SetTransform(Transform target, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            // A record may outlive its object (the scene was reloaded); it then does nothing.
            if (target == null)
            {
                return;
            }
            target.position = position;
            target.rotation = rotation;
            target.localScale = scale;
        }

        private static void RaiseStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged();
            }
        }
    }
}
