// Stand-in for the Unity engine's Sprite and UnityEngine.U2D.SpriteAtlas.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0f, 0f, 100f, 100f);
        /// <summary>The pivot in pixels from the rect's lower-left corner (Create takes it normalized).</summary>
        public Vector2 pivot { get; private set; } = new Vector2(50f, 50f);
        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>Blank art: a 100 x 100 pixel rect at 100 pixels per unit (one world unit square).</summary>
        public Sprite() { }

        /// <summary>Local bounds in world units: the rect's size over pixelsPerUnit, centred against the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Rect r = rect;
                var center = new Vector3((r.width * 0.5f - pivot.x) / pixelsPerUnit, (r.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, new Vector3(r.width / pixelsPerUnit, r.height / pixelsPerUnit, 0f));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                name = "",
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f,
            };
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

        public SpriteAtlas() { }

        /// <summary>The number of distinct sprites handed out so far.</summary>
        public int spriteCount { get { return m_sprites.Count; } }

        /// <summary>A blank sprite of that name, the same one each time for the same name.</summary>
        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            if (!m_sprites.TryGetValue(name, out Sprite sprite))
            {
                sprite = new Sprite { name = name };
                m_sprites[name] = sprite;
            }
            return sprite;
        }
    }
}
