/*
 * Forwards a named custom event to Unity Analytics, logging the name first and, when a data
 * dictionary is supplied, logging each key and value after sending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class CustomAnalytics
{
    // Use this for initialization
    public CustomAnalytics()
    {
    }
    //custom event tracking
    public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
    {
        Debug.Log("CustomAnalytics:" + customEventName);
        // A null dictionary selects the name-only overload rather than passing null through.
        if (eventData != null)
        {
            Analytics.CustomEvent(customEventName, eventData);

            foreach (var item in eventData)
            {
                Debug.Log("event data:" + item.Key + "--" + item.Value);
            }
        }
        else
        {
            Analytics.CustomEvent(customEventName);
        }
    }
}
