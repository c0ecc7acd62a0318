/*
 * Defines event-argument types for a tree view. One carries an item being expanded and a children
 * collection, one extends item data-binding arguments with a has-children flag, and one reports a
 * tree item's old and new parent.
 */
using ElraVex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElraVex.UI
{
    public class ItemExpandingArgs : EventArgs
    {

        public ItemExpandingArgs(object item)
        {
            this.Item = item;
        }

        public object Item
        {
            get;
            private set;
        }

        /// <summary>
        /// Unlike Item, this has a public setter, so code handling the event can assign the
        /// children after construction.
        /// </summary>
        public IEnumerable Children
        {
            get;
            set;
        }

    }
    public class TA_TreeViewItemDataBindingArgs : ItemDataBindingArgs
    {

        public TA_TreeViewItemDataBindingArgs()
        {
        }

        /// <summary>
        /// Also has a public setter, so it can be filled in after the arguments object is created.
        /// </summary>
        public bool HasChildren
        {
            get;
            set;
        }

    }
    public class ParentChangedEventArgs : EventArgs
    {

        public ParentChangedEventArgs(TA_TreeViewItem oldParent, TA_TreeViewItem newParent)
        {
            this.OldParent = oldParent;
            this.NewParent = newParent;
        }

        public TA_TreeViewItem OldParent
        {
            get;
            private set;
        }

        public TA_TreeViewItem NewParent
        {
            get;
            private set;
        }
    }
}
