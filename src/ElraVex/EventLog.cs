/*
 * One entry in a project's activity log. The constructor stamps the current time as a file time
 * and keeps up to three string parameters. GetContent turns the entry into display text: the time
 * formatted as "yyyy-MM-dd HH:mm", followed by the localized message for its type. Visit and save
 * messages insert the localized venue name taken from the first parameter. A type with no case
 * gives an empty message.
 */
using System;
using ElraVex;

namespace ElraVex
{
    [Serializable]
    public class EventLog
    {
        /// <summary>
        /// Holds a DateTime.Now.ToFileTime value, counted in 100-nanosecond intervals since 1601
        /// UTC; TA_ProjectItem.AddEventLog overwrites it when the entry is added to a project.
        /// </summary>
        public long Time;
        public EventLogType Type;
        /// <summary>
        /// For visit and save entries this holds a venue's internal name, such as "Port", which
        /// GetVenueNameByType localizes.
        /// </summary>
        public string Paramters1;
        public string Paramters2;
        public string Paramters3;

        public EventLog(EventLogType type, string p1 = "", string p2 = "", string p3 = "")
        {
            Time = DateTime.Now.ToFileTime();
            Type = type;
            Paramters1 = p1;
            Paramters2 = p2;
            Paramters3 = p3;
        }

        public string GetContentKeyByType()
        {
            // An empty string is returned for any type not listed.
            string keyID = string.Empty;
            switch (this.Type)
            {
                case EventLogType.Event_Welcome:
                    keyID = "KEY_EVENT_WELCOME";
                    break;
                case EventLogType.Event_VisitVenue:
                    keyID = "KEY_EVENT_VISIT_VENUE";
                    break;
                case EventLogType.Event_Save:
                    keyID = "KEY_EVENT_SAVE";
                    break;
                case EventLogType.Event_AppUpdate:
                    keyID = "KEY_EVENT_APP_UPDATE";
                    break;
                case EventLogType.Event_Welcome_ITEC:
                    keyID = "KEY_EVENT_WELCOME_ITEC";
                    break;
                default:
                    break;
            }
            return keyID;
        }

        public string GetVenueNameByType(string venueName)
        {
            string name = string.Empty;
            // The comparisons are ordinal and case-sensitive, so an unknown name such as "port"
            // returns an empty string, and that empty string then fills the message's placeholder.
            if (string.Equals(venueName, "Aquarium"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_AQUARIUM");
            }
            else if (string.Equals(venueName, "DIY"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_DIY_LAB");
            }
            else if (string.Equals(venueName, "Microorganism"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_MICROORGANISM");
            }
            else if (string.Equals(venueName, "Physics"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_PHYSICS");
            }
            else if (string.Equals(venueName, "Port"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_PORT");
            }
            else if (string.Equals(venueName, "ITEC"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_COMPETITION");
            }
            else if (string.Equals(venueName, "Chess"))
            {
                name = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CHESS");
            }
            return name;
        }

        public string GetContentByType()
        {
            string keyID = string.Empty;
            string str = string.Empty;
            string venueName = string.Empty;
            switch (this.Type)
            {
                case EventLogType.Event_Welcome:
                    keyID = "KEY_EVENT_WELCOME";
                    str = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(keyID);
                    break;
                case EventLogType.Event_VisitVenue:
                    keyID = "KEY_EVENT_VISIT_VENUE";
                    venueName = GetVenueNameByType(this.Paramters1);
                    // The localized text is used as a format string whose {0} receives the venue
                    // name; with Paramters1 "Aquarium", the KEY_AQUARIUM text is inserted.
                    str = string.Format(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(keyID), venueName);
                    break;
                case EventLogType.Event_Save:
                    keyID = "KEY_EVENT_SAVE";
                    venueName = GetVenueNameByType(this.Paramters1);
                    str = string.Format(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(keyID), venueName);
                    break;
                case EventLogType.Event_AppUpdate:
                    keyID = "KEY_EVENT_APP_UPDATE";
                    str = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(keyID);
                    break;
                case EventLogType.Event_Welcome_ITEC:
                    keyID = "KEY_EVENT_WELCOME_ITEC";
                    str = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(keyID);
                    break;
                default:
                    break;
            }
            return str;
        }

        public string GetContent()
        {
            // FromFileTime gives local time, so the displayed time follows the device's current
            // time zone.
            DateTime time = DateTime.FromFileTime(Time);
            string timeStr = time.ToString("yyyy-MM-dd HH:mm",
                                     System.Globalization.CultureInfo.InvariantCulture);
            string tagKeyID = GetContentKeyByType();
            string log = GetContentByType();
            // Two spaces separate the time and the message; an entry of unmatched type shows the
            // time followed by two spaces only.
            return string.Format("{0}  {1}",timeStr, log);
        }
    }
}
