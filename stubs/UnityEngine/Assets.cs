// Stand-in of the Unity engine: art and sound assets. Art is blank: a texture keeps only its size and bytes.
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>The encoded image bytes last loaded, handed back by the Encode calls.</summary>
        internal byte[] data = new byte[0];
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public bool LoadImage(byte[] bytes) { data = bytes ?? new byte[0]; return data.Length > 0; }
        public void Apply() { }
        public byte[] EncodeToJPG() { return data; }
        public byte[] EncodeToJPG(int quality) { return data; }
        public byte[] EncodeToPNG() { return data; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) { return Color.clear; }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Font : Object { }
    public class Material : Object { }
}
