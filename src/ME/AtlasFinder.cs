using System.Collections.Generic;
using UnityEngine;
using ME.Assets;

namespace ME
{
    /// <summary>
    /// Finds UI sprites by name. Sprites are loaded synchronously through the asset system and
    /// kept, so each name is loaded once.
    /// </summary>
    public static class AtlasFinder
    {
        public const string SpritePath = "gui/sprite/";
        /// <summary>
        /// Large pictures (portraits, boss art) that are not packed with the small icons.
        /// </summary>
        public const string TexturePath = "gui/texture/";

        private static Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Returns null for an empty name or a sprite that cannot be found.
        /// </summary>
        public static Sprite LoadSprite(string name)
        {
            return _Load(SpritePath, name);
        }

        /// <summary>
        /// Looks among the large pictures first, then among the icons.
        /// </summary>
        public static Sprite LoadSpriteEx(string name)
        {
            return _Load(TexturePath, name) ?? _Load(SpritePath, name);
        }

        public static void Clear()
        {
            _sprites.Clear();
        }

        private static Sprite _Load(string folder, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = Strings.Combine(folder, name);
            Sprite sprite;
            if (_sprites.TryGetValue(path, out sprite))
            {
                return sprite;
            }
            using (var reader = new AssetReader<Sprite>(path))
            {
                sprite = reader.GetObject();
            }
            // Misses are not cached, so a sprite whose package arrives later is still found.
            if (sprite != null)
            {
                _sprites[path] = sprite;
            }
            return sprite;
        }
    }
}
