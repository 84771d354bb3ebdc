// Stand-in for UnityEngine's Texture2D and Sprite.Create and UnityEngine.U2D's SpriteAtlas (Unity can't be had here): written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>Takes the size from a PNG's IHDR header; other data is refused (false) and
        /// leaves the texture as it was.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < signature.Length; i++) if (data[i] != signature[i]) return false;
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }
    }

    public partial class Sprite
    {
        public Texture2D texture { get; private set; }
        /// <summary>The part of the texture the sprite shows, in pixels.</summary>
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Sprites packed together, found by name.</summary>
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> _sprites;

        /// <summary>Stand-in only: the host builds the atlas from its sprites.</summary>
        public SpriteAtlas(params Sprite[] sprites) { _sprites = new List<Sprite>(sprites); }

        /// <summary>The packed sprite of that name, or null.</summary>
        public Sprite GetSprite(string name)
        {
            return _sprites.Find(s => s.name == name);
        }
    }
}
