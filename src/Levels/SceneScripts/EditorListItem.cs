using System;

namespace Assets.Levels.SceneScripts
{
    /// <summary>
    /// An entry of an inspector list on the main level script; the game reads nothing from it.
    /// </summary>
    [Serializable]
    public class EditorListItem
    {
    }
}
