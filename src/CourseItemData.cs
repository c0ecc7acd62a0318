/*
 * Serializable shapes for the course list. CourseJsonData keeps the records in a field named
 * itemList, which the wrapping done in CourseListData depends on, and CourseItemJsonData holds one
 * course record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CourseJsonData
{
    [UnityEngine.SerializeField]
    public List<CourseItemJsonData> itemList = new List<CourseItemJsonData>();
}

[Serializable]
public class CourseItemJsonData
{
    [UnityEngine.SerializeField]
    public string courseID;

    [UnityEngine.SerializeField]
    public string name;

    [UnityEngine.SerializeField]
    public string camPosition;

    [UnityEngine.SerializeField]
    public string resName;

    [UnityEngine.SerializeField]
    public string resURL;

    /// <summary>
    /// CourseItem.SetData overwrites this with the course's 1-based position among its venue's
    /// courses.
    /// </summary>
    [UnityEngine.SerializeField]
    public int index;
}
