/*
 * Loads the course list from the Resources text asset "CourseList" on first request and caches it
 * in a static field, so later calls return the same object.
 */
using UnityEngine;

public class CourseListData
{
    public CourseListData()
    {

    }  

    private static CourseJsonData m_resArray;
    public static CourseJsonData getResourceArray()
    {
        if (m_resArray != null)
        {
            return m_resArray;
        }
        return LoadResArray();
    }

    private static CourseJsonData LoadResArray()
    {
        string _path = "CourseList";
        TextAsset _json = Resources.Load<TextAsset>(_path);
        string _jsonContent = _json.text;
        // The asset's text is wrapped as the value of itemList because JsonUtility cannot parse a
        // top-level JSON array.
        string _content = "{\"itemList\":" + _jsonContent + "}";
        m_resArray = JsonUtility.FromJson<CourseJsonData>(_content);
        return m_resArray;
    }
}
