// Stand-in for the asset-store OBJLoader helper: reads a Wavefront .obj file into meshes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads positions (v), texture coordinates (vt), normals (vn) and faces (f, polygons split
/// into triangle fans) into one child with a MeshFilter and MeshRenderer per object or group
/// (o/g) under a root named after the file. Like Unity's importer, x is mirrored (OBJ is
/// right-handed) and the winding reversed. Materials (mtllib/usemtl) are not read.
/// </summary>
public static class OBJLoader
{
    private class Part
    {
        public string Name;
        public readonly List<int[]> Corners = new List<int[]>();
        public readonly List<int> FaceSizes = new List<int>();
    }

    /// <summary>The model, with layer set on every object; null (error logged) when the file is missing.</summary>
    public static GameObject LoadOBJFile(string fn, int layer)
    {
        if (!File.Exists(fn))
        {
            Debug.LogError("OBJLoader: file not found: " + fn);
            return null;
        }
        List<Vector3> positions = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<Vector3> normals = new List<Vector3>();
        List<Part> parts = new List<Part>();
        Part part = new Part { Name = "default" };
        parts.Add(part);

        foreach (string rawLine in File.ReadLines(fn))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line[0] == '#')
            {
                continue;
            }
            string[] cmps = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (cmps[0])
            {
                case "v":
                    positions.Add(new Vector3(-Number(cmps, 1), Number(cmps, 2), Number(cmps, 3)));
                    break;
                case "vt":
                    uvs.Add(new Vector2(Number(cmps, 1), Number(cmps, 2)));
                    break;
                case "vn":
                    normals.Add(new Vector3(-Number(cmps, 1), Number(cmps, 2), Number(cmps, 3)));
                    break;
                case "o":
                case "g":
                    string partName = cmps.Length > 1 ? line.Substring(cmps[0].Length).Trim() : "default";
                    if (part.FaceSizes.Count == 0)
                    {
                        part.Name = partName;
                    }
                    else
                    {
                        part = new Part { Name = partName };
                        parts.Add(part);
                    }
                    break;
                case "f":
                    if (cmps.Length < 4)
                    {
                        break;
                    }
                    for (int i = 1; i < cmps.Length; i++)
                    {
                        part.Corners.Add(Corner(cmps[i], positions.Count, uvs.Count, normals.Count));
                    }
                    part.FaceSizes.Add(cmps.Length - 1);
                    break;
            }
        }

        GameObject root = new GameObject(Path.GetFileNameWithoutExtension(fn));
        root.layer = layer;
        foreach (Part p in parts)
        {
            if (p.FaceSizes.Count == 0)
            {
                continue;
            }
            GameObject child = new GameObject(p.Name);
            child.layer = layer;
            child.transform.SetParent(root.transform, false);
            child.AddComponent<MeshFilter>().mesh = BuildMesh(p, positions, uvs, normals);
            child.AddComponent<MeshRenderer>();
        }
        return root;
    }

    private static Mesh BuildMesh(Part part, List<Vector3> positions, List<Vector2> uvs, List<Vector3> normals)
    {
        // One mesh vertex per distinct v/vt/vn combination.
        Dictionary<string, int> index = new Dictionary<string, int>();
        List<Vector3> meshPositions = new List<Vector3>();
        List<Vector2> meshUvs = new List<Vector2>();
        List<Vector3> meshNormals = new List<Vector3>();
        List<int> triangles = new List<int>();
        bool hasNormals = true;
        int[] faceVertices = new int[0];
        int corner = 0;
        foreach (int size in part.FaceSizes)
        {
            if (faceVertices.Length < size)
            {
                faceVertices = new int[size];
            }
            for (int i = 0; i < size; i++, corner++)
            {
                int[] c = part.Corners[corner];
                string key = c[0] + "/" + c[1] + "/" + c[2];
                int vertex;
                if (!index.TryGetValue(key, out vertex))
                {
                    vertex = meshPositions.Count;
                    index[key] = vertex;
                    meshPositions.Add(positions[c[0]]);
                    meshUvs.Add(c[1] >= 0 ? uvs[c[1]] : Vector2.zero);
                    meshNormals.Add(c[2] >= 0 ? normals[c[2]] : Vector3.zero);
                    hasNormals &= c[2] >= 0;
                }
                faceVertices[i] = vertex;
            }
            for (int i = 1; i + 1 < size; i++)
            {
                triangles.Add(faceVertices[0]);
                triangles.Add(faceVertices[i + 1]);
                triangles.Add(faceVertices[i]);
            }
        }
        Mesh mesh = new Mesh();
        mesh.name = part.Name;
        mesh.vertices = meshPositions.ToArray();
        mesh.uv = meshUvs.ToArray();
        mesh.triangles = triangles.ToArray();
        if (hasNormals)
        {
            mesh.normals = meshNormals.ToArray();
        }
        else
        {
            mesh.RecalculateNormals();
        }
        mesh.RecalculateBounds();
        return mesh;
    }

    /// <summary>Zero-based v, vt, vn indices (-1 when absent) of a face corner "v[/vt][/vn]".</summary>
    private static int[] Corner(string token, int positionCount, int uvCount, int normalCount)
    {
        string[] fields = token.Split('/');
        return new[]
        {
            Index(fields, 0, positionCount),
            Index(fields, 1, uvCount),
            Index(fields, 2, normalCount)
        };
    }

    private static int Index(string[] fields, int field, int count)
    {
        if (field >= fields.Length || fields[field].Length == 0)
        {
            return -1;
        }
        int value = int.Parse(fields[field], CultureInfo.InvariantCulture);
        // Negative indices count back from the latest element read.
        int result = value < 0 ? count + value : value - 1;
        if (result < 0 || result >= count)
        {
            if (field == 0)
            {
                throw new FormatException("OBJLoader: vertex index out of range: " + value);
            }
            return -1;
        }
        return result;
    }

    private static float Number(string[] cmps, int i)
    {
        return i < cmps.Length ? float.Parse(cmps[i], NumberStyles.Float, CultureInfo.InvariantCulture) : 0f;
    }
}
