/*
 * Caches assets loaded from Resources by name in three static dictionaries, each created on first
 * use. Every call hands out a new Instantiate copy, so callers own each copy while the loaded
 * original stays cached.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Utilities
{
    class ObjectPool : ScriptableObject
    {
        private static Dictionary<string, GameObject> m_GameObjectPool;
        private static Dictionary<string, Sprite> m_SpritePool;
        private static Dictionary<string, Texture2D> m_TexturePool;

        public static GameObject GetObject(string name)
        {
            if (m_GameObjectPool == null)
                m_GameObjectPool = new Dictionary<string, GameObject>();

            // Resources.Load returns null for a name it can't find, and that null stays in the
            // dictionary for later calls.
            if (!m_GameObjectPool.ContainsKey(name))
            {
                GameObject gameObject = Resources.Load<GameObject>(name);
                m_GameObjectPool.Add(name, gameObject);
            }

            return Instantiate(m_GameObjectPool[name]);
        }

        public static Sprite GetSprite(string name)
        {
            if (m_SpritePool == null)
                m_SpritePool = new Dictionary<string, Sprite>();

            if (!m_SpritePool.ContainsKey(name))
            {
                Sprite sprite = Resources.Load<Sprite>(name);
                m_SpritePool.Add(name, sprite);
            }

            // Sprites are copied rather than shared, as textures are below.
            return Instantiate(m_SpritePool[name]);
        }

        public static Texture2D GetTexture(string name)
        {
            if (m_TexturePool == null)
                m_TexturePool = new Dictionary<string, Texture2D>();

            if (!m_TexturePool.ContainsKey(name))
            {
                Texture2D texture = Resources.Load<Texture2D>(name);
                m_TexturePool.Add(name, texture);
            }

            return Instantiate(m_TexturePool[name]);
        }
    }
}
