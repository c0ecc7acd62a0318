/*
 * Static configuration for one venue: its type, the icon name that CourseView loads from
 * Resources/CourseIcon, and the backgrounds it offers.
 */
using System;
using System.Collections.Generic;
using ElraVex;

namespace ElraVex
{
    /// <summary>
    /// 展区静态配置json
    /// </summary>
    [Serializable]
    public class TA_VenueStaticConfig
    {
        public TA_Venue VenueType;
        public string courseIconList;
        public List<TA_VenueSceneBgItem> VenueSceneBgItemList;
    }

}
