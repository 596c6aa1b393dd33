// Stand-in for UnityEngine (media assets): Texture, Texture2D, Sprite, RenderTexture, Material
// and Graphics. Plain objects that keep their values; no pixels are decoded or drawn.
// Texture2D.LoadImage reads width and height from PNG (IHDR) or JPEG (SOFn) bytes.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;
        [SerializeField] private FilterMode m_FilterMode = FilterMode.Bilinear;
        [SerializeField] private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;

        public Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public FilterMode filterMode
        {
            get { return m_FilterMode; }
            set { m_FilterMode = value; }
        }

        public TextureWrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        internal void SetSize(int w, int h)
        {
            m_Width = w;
            m_Height = h;
        }
    }

    public sealed class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            SetSize(width, height);
        }

        /// <summary>
        /// Takes PNG or JPEG bytes and resizes the texture to the image's size. Other bytes give
        /// false and, as in Unity, an 8x8 "missing image" texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (ImageSize.TryRead(data, out w, out h))
            {
                SetSize(w, h);
                return true;
            }
            SetSize(8, 8);
            return false;
        }

        public void Apply()
        {
        }
    }

    /// <summary>Reads the pixel size from the headers of PNG and JPEG data.</summary>
    internal static class ImageSize
    {
        public static bool TryRead(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null)
            {
                return false;
            }
            return TryPng(data, out width, out height) || TryJpeg(data, out width, out height);
        }

        private static bool TryPng(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < sig.Length; i++)
            {
                if (d[i] != sig[i])
                {
                    return false;
                }
            }
            // The first chunk is IHDR: length (4), type (4), width (4), height (4), big-endian.
            if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R')
            {
                return false;
            }
            width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return width > 0 && height > 0;
        }

        private static bool TryJpeg(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int p = 2;
            while (p + 3 < d.Length)
            {
                if (d[p] != 0xFF)
                {
                    return false;
                }
                byte marker = d[p + 1];
                if (marker == 0xFF)
                {
                    p++; // fill byte
                    continue;
                }
                p += 2;
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    continue; // markers without a length
                }
                if (marker == 0xD9 || marker == 0xDA)
                {
                    return false; // end of image or start of scan before any frame header
                }
                if (p + 1 >= d.Length)
                {
                    return false;
                }
                int length = (d[p] << 8) | d[p + 1];
                bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (sof)
                {
                    // Length (2), precision (1), height (2), width (2).
                    if (p + 6 >= d.Length)
                    {
                        return false;
                    }
                    height = (d[p + 3] << 8) | d[p + 4];
                    width = (d[p + 5] << 8) | d[p + 6];
                    return width > 0 && height > 0;
                }
                if (length < 2)
                {
                    return false;
                }
                p += length;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Rect m_Rect;

        internal Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        /// <summary>A sprite over part of a texture; pivot is normalised (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Rect = rect;
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }

    public class RenderTexture : Texture
    {
        [SerializeField] private bool m_UseMipMap;
        [SerializeField] private bool m_GenerateMips = true;

        private RenderTexture() : this(0, 0, 0)
        {
        }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            SetSize(width, height);
        }

        public bool useMipMap
        {
            get { return m_UseMipMap; }
            set { m_UseMipMap = value; }
        }

        public bool generateMips
        {
            get { return m_GenerateMips; }
            set { m_GenerateMips = value; }
        }

        public bool Create()
        {
            return true;
        }

        /// <summary>Frees the texture's GPU memory: the stand-in holds none.</summary>
        public void Release()
        {
        }
    }

    public class Material : Object
    {
        private Material()
        {
        }
    }

    public class Graphics
    {
        /// <summary>Copies a texture through a material into a render texture: nothing to draw here.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}
