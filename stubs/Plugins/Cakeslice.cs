// Stands in for cakeslice's outline effect: Outline marks an object (its renderer) to be drawn
// with a coloured outline, and OutlineEffect (on the camera) keeps the outlines it draws. Nothing
// is drawn; OutlineEffect.outlines tells which objects are outlined.
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
        /// <summary>Which of the effect's outline colours to use.</summary>
        public int color;
        public Renderer Renderer { get; private set; }

        public void SetUp(Renderer renderer) => Renderer = renderer;

        /// <summary>Outlines this object with the scene's effect.</summary>
        public void Add() => OutlineEffect.Instance?.AddOutline(this);

        public void Remove() => OutlineEffect.Instance?.RemoveOutline(this);

        void OnDestroy() => Remove();
    }

    public class OutlineEffect : MonoBehaviour
    {
        public static OutlineEffect Instance { get; private set; }
        readonly List<Outline> m_Outlines = new List<Outline>();

        /// <summary>The outlines drawn (those enabled and not destroyed).</summary>
        public IEnumerable<Outline> outlines => m_Outlines.FindAll(o => o != null && o.enabled);

        void Awake() => Instance = this;

        void OnDestroy()
        {
            if (ReferenceEquals(Instance, this)) Instance = null;
        }

        public void AddOutline(Outline outline)
        {
            if (outline != null && !m_Outlines.Contains(outline)) m_Outlines.Add(outline);
        }

        public void RemoveOutline(Outline outline) => m_Outlines.Remove(outline);
    }
}
