using System;
using UnityEngine;

namespace Assets.Levels
{
    /// <summary>
    /// A picture the loading screen can show, set in the inspector.
    /// </summary>
    [Serializable]
    public class LoadingScreenImage
    {
        public Texture2D Image;
    }
}
