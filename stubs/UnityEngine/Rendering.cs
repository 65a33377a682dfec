// Stand-in for Unity's rendering types (Camera, Light, Renderer and its kinds, Material,
// TextMesh, Animator, Texture2D, Gizmos, QualitySettings, RenderSettings): they hold their values
// and draw nothing. Not Unity: Camera.RenderCount, Animator.LastTrigger, Gizmos.Drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        // The first enabled camera, in an active scene object tagged "MainCamera", in creation order.
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineLoop.RootObjects)
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>())
                        if (camera.enabled && camera.CompareTag("MainCamera"))
                            return camera;
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // Not Unity: how many times Render was called.
        public int RenderCount { get; private set; }

        public void Render()
        {
            RenderCount++;
        }
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] LightShadows m_Shadows = LightShadows.Soft;

        public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
    }

    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;

        internal Material()
        {
        }

        public Material(Material source)
        {
            // Only the colour and name are copied here, whereas Unity's copy constructor also
            // copies the shader and every other property of the source material.
            m_Color = source.m_Color;
            name = source.name;
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] bool m_OwnsMaterial; // false on a copy, which makes its own on first use

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // The renderer's own material: made on first use from the shared one, as Unity does.
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial)
                {
                    // The copy keeps the shared material's name as it is, whereas Unity adds "
                    // (Instance)" to the name of a renderer's own material.
                    m_Material = m_Material == null ? new Material() : new Material(m_Material);
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnsMaterial = true;
            }
        }

        // A unit cube scaled by the transform's lossy scale, at its world position (rotation left out).
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] positions = new Vector3[Math.Max(0, value)];
                Array.Copy(m_Positions, positions, Math.Min(m_Positions.Length, positions.Length));
                m_Positions = positions;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = string.Empty;

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Animator : Behaviour
    {
        // Not Unity: the name given to the last SetTrigger.
        public string LastTrigger { get; private set; }

        /// <summary>
        /// Only records the name here, whereas Unity sets a trigger parameter that the animator's
        /// state machine consumes.
        /// </summary>
        public void SetTrigger(string name)
        {
            LastTrigger = name;
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's StopPlayback takes the animator out of
        /// playback mode.
        /// </summary>
        public void StopPlayback()
        {
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored here, whereas Unity uses them to choose
        /// the texture's pixel storage and whether it has mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        // Reads nothing: the screen is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // A valid PNG of the texture's size, every pixel black.
        public byte[] EncodeToPNG()
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest))
            {
                byte[] row = new byte[1 + width * 3]; // filter byte 0, then RGB
                for (int y = 0; y < height; y++)
                    zlib.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8; // bit depth
            header[9] = 2; // colour type RGB
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteBigEndian(chunk, 8 + data.Length, Crc32(chunk, 4, 4 + data.Length));
            png.Write(chunk, 0, chunk.Length);
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Not Unity: one line per draw call, kind and values, in call order.
        public static List<string> Drawn = new List<string>();

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Drawn.Add("WireCube center " + Format(center) + " size " + Format(size) + " " + color);
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Drawn.Add("WireSphere center " + Format(center) + " radius " + radius.ToString("F2", CultureInfo.InvariantCulture) + " " + color);
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Drawn.Add("Line from " + Format(from) + " to " + Format(to) + " " + color);
        }

        static string Format(Vector3 v)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
        }
    }
}
