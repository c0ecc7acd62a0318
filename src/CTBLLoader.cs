using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads a data table: plain text, one row a line, cells separated by tabs, the first line naming
/// the columns. Blank lines are skipped. Rows are read through GotoLineByIndex and then the
/// Get*ByName accessors with a column name.
/// </summary>
public class CTBLLoader
{
    string m_name = string.Empty;
    Dictionary<string, int> m_columns = new Dictionary<string, int>();
    List<string[]> m_rows = new List<string[]>();
    string[] m_current;

    /// <summary>
    /// Loads a TextAsset from Resources, e.g. "TBL/Global". A missing table logs an error and
    /// leaves the loader empty.
    /// </summary>
    public void LoadFromFile(string path)
    {
        m_name = path;
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError("CTBLLoader: table not found: " + path);
            LoadFromFileContent(string.Empty);
            return;
        }
        LoadFromFileContent(asset.text);
    }

    public void LoadFromFileAbsolutePath(string path)
    {
        m_name = path;
        if (!File.Exists(path))
        {
            Debug.LogError("CTBLLoader: table not found: " + path);
            LoadFromFileContent(string.Empty);
            return;
        }
        LoadFromFileContent(File.ReadAllText(path));
    }

    public void LoadFromFileContent(string content)
    {
        m_columns.Clear();
        m_rows.Clear();
        m_current = null;

        bool header = true;
        foreach (string raw in (content ?? string.Empty).TrimStart('\uFEFF').Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Trim().Length == 0)
            {
                continue;
            }
            string[] cells = line.Split('\t');
            if (header)
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    m_columns[cells[i].Trim()] = i;
                }
                header = false;
            }
            else
            {
                m_rows.Add(cells);
            }
        }
    }

    public int GetLineCount()
    {
        return m_rows.Count;
    }

    public void GotoLineByIndex(int index)
    {
        if (index < 0 || index >= m_rows.Count)
        {
            throw new ArgumentOutOfRangeException("index", index, "CTBLLoader: " + m_name + " has " + m_rows.Count + " rows");
        }
        m_current = m_rows[index];
    }

    /// <summary>
    /// The cell of the current row in that column; a row shorter than the header gives "". An
    /// unknown column throws.
    /// </summary>
    public string GetStringByName(string column)
    {
        int index;
        if (!m_columns.TryGetValue(column, out index))
        {
            throw new KeyNotFoundException("CTBLLoader: " + m_name + " has no column " + column);
        }
        if (m_current == null)
        {
            throw new InvalidOperationException("CTBLLoader: no row selected in " + m_name);
        }
        return index < m_current.Length ? m_current[index].Trim() : string.Empty;
    }

    /// <summary>
    /// An empty cell reads as 0; any other text that is not a whole number throws.
    /// </summary>
    public int GetIntByName(string column)
    {
        string cell = GetStringByName(column);
        return cell.Length == 0 ? 0 : int.Parse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An empty cell reads as 0; the decimal separator is '.'.
    /// </summary>
    public float GetFloatByName(string column)
    {
        string cell = GetStringByName(column);
        return cell.Length == 0 ? 0f : float.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
