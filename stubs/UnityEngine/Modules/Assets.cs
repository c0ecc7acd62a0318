// Stand-in for UnityEngine's asset types: text, textures, sprites, fonts, asset bundles (engine not available here).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            this.text = text ?? string.Empty;
        }

        public string text { get; private set; }
    }

    public class Texture : Object
    {
        internal Texture()
        {
        }

        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    /// <summary>Pixels are kept in memory (row 0 at the bottom, as Unity); nothing reaches a GPU.</summary>
    public class Texture2D : Texture
    {
        private Color32[] pixels;

        internal Texture2D() : this(8, 8)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return;
            }
            if (pixels == null)
            {
                pixels = new Color32[width * height];
            }
            pixels[y * width + x] = color;
        }

        /// <summary>Uploads to the GPU in Unity; there is none here.</summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Takes the size from PNG or JPEG data (pixels are not decoded; they start blank). Other data
        /// gives false and an 8x8 texture, as Unity.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            pixels = null;
            int w, h;
            bool ok = ImageSize(data, out w, out h);
            width = ok ? w : 8;
            height = ok ? h : 8;
            return ok;
        }

        /// <summary>The pixels as an image file. The data is PNG (lossless), which LoadImage reads back as well.</summary>
        public byte[] EncodeToJPG()
        {
            MemoryStream rows = new MemoryStream();
            using (ZLibStream z = new ZLibStream(rows, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0); // filter: none
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels != null ? pixels[y * width + x] : default(Color32);
                        z.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8; // bits per channel
            header[9] = 6; // RGBA
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24)
            {
                return false;
            }
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            // JPEG: walk the segments to the frame header (SOF0..SOF15, but not DHT, JPG, DAC).
            for (int i = 2; i + 9 < d.Length && d[i] == 0xFF;)
            {
                int marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + ((d[i + 2] << 8) | d[i + 3]);
            }
            return false;
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] buffer = new byte[data.Length + 12];
            BigEndian(buffer, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Array.Copy(data, 0, buffer, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(buffer, data.Length + 8, (int)~crc);
            png.Write(buffer, 0, buffer.Length);
        }

        private static void BigEndian(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture()
        {
        }

        /// <summary>Frees the GPU copy in Unity; there is none here.</summary>
        public void Release()
        {
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Font : Object
    {
    }

    /// <summary>
    /// Any file loads as a bundle of blanks: LoadAsset gives a placeholder of the type asked, named
    /// after the asset (a GameObject is a prefab asset holding a unit cube mesh, so bounds work).
    /// </summary>
    public class AssetBundle : Object
    {
        internal AssetBundle()
        {
        }

        public Object LoadAsset(string name, Type type)
        {
            string assetName = Path.GetFileNameWithoutExtension(name);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                // What a bundle holds beyond art (objects the code finds by tag or name) the start
                // program registers as the prefab "AssetBundles/<asset name>".
                GameObject content = Resources.Load<GameObject>("AssetBundles/" + assetName);
                if (content != null)
                {
                    return content;
                }
                GameObject go = new GameObject(assetName);
                go.m_isAsset = true;
                go.AddComponent<MeshFilter>().mesh = Mesh.UnitCube(assetName);
                go.AddComponent<MeshRenderer>();
                return go;
            }
            if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = assetName;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A data asset that is not attached to a GameObject.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
