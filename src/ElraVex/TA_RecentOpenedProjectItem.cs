/*
 * A summary of a project for a recently opened list, copied from a TA_ProjectItem's name, path and
 * save time. Its CompareTo orders newer saves first, so sorting a list of these puts the most
 * recently saved project at the front.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using ElraVex;

namespace ElraVex
{
    [Serializable]
    public class TA_RecentOpenedProjectItem:IComparable<TA_RecentOpenedProjectItem>
    {
        [UnityEngine.SerializeField]
        public string ProjectPath;

        [UnityEngine.SerializeField]
        public string ProjectName;

        [UnityEngine.SerializeField]
        public long SavedTime;

        public TA_RecentOpenedProjectItem() { }

        public TA_RecentOpenedProjectItem(TA_ProjectItem pItem)
        {
            this.ProjectName = pItem.ProjectName;
            this.ProjectPath = pItem.ProjectPath;
            this.SavedTime = pItem.SavedTime;
        }

        /// <summary>
        /// Joins the folder with the project name; this is not the project file path, which uses
        /// TA_FileStructure.ProjectName instead.
        /// </summary>
        public string GetWholeName()
        {
            return Path.Combine(this.ProjectPath, this.ProjectName);
        }

        /// <summary>
        /// The order is descending by SavedTime, so a larger value returns -1. A null argument
        /// returns 1, which places nulls ahead of items when sorting.
        /// </summary>
        public int CompareTo(TA_RecentOpenedProjectItem comparePart)
        {
            if (comparePart == null)
                return 1;
            else
            {
                if (this.SavedTime > comparePart.SavedTime)
                    return -1;
                else if (this.SavedTime < comparePart.SavedTime)
                    return 1;
                else
                    return 0;
            }
        }
    }


}
