// Stand-in for the Unity engine: renderers and their visibility (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>Every Renderer made, in creation order; RendererVisibility filters the live scene ones.</summary>
        internal static readonly List<Renderer> All = new List<Renderer>();

        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[1];

        /// <summary>For each slot, whether the material there is this renderer's own copy.</summary>
        [NonSerialized] private bool[] ownedCopies;
        [NonSerialized] internal bool visible;

        public Renderer()
        {
            All.Add(this);
        }

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>Set once per frame by RendererVisibility: enabled and on an active scene object.</summary>
        public bool isVisible => visible;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                EnsureSlots(1);
                m_Materials[0] = value;
                MarkOwned(0, false);
            }
        }

        /// <summary>This renderer's own copy of its first material, made on the first read.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    return null;
                }
                return OwnCopy(0);
            }
            set
            {
                EnsureSlots(1);
                m_Materials[0] = value;
                MarkOwned(0, false);
            }
        }

        private Material OwnCopy(int slot)
        {
            Material current = m_Materials[slot];
            if (current == null)
            {
                return null;
            }
            if (ownedCopies == null || ownedCopies.Length <= slot || !ownedCopies[slot])
            {
                Material copy = new Material(current);
                copy.name = current.name + " (Instance)";
                m_Materials[slot] = copy;
                MarkOwned(slot, true);
                return copy;
            }
            return current;
        }

        private void EnsureSlots(int count)
        {
            if (m_Materials.Length < count)
            {
                Array.Resize(ref m_Materials, count);
            }
        }

        private void MarkOwned(int slot, bool owned)
        {
            if (ownedCopies == null || ownedCopies.Length < m_Materials.Length)
            {
                bool[] grown = new bool[m_Materials.Length];
                if (ownedCopies != null)
                {
                    Array.Copy(ownedCopies, grown, ownedCopies.Length);
                }
                ownedCopies = grown;
            }
            ownedCopies[slot] = owned;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    /// <summary>
    /// Called by the frame loop once per frame: a renderer is visible while it is enabled and its
    /// object is active in the scene (there is no camera culling); each change sends
    /// OnBecameVisible or OnBecameInvisible to the renderer's object. Assets are never visible.
    /// </summary>
    internal static class RendererVisibility
    {
        internal static void Refresh()
        {
            Renderer.All.RemoveAll(renderer => renderer == null);
            foreach (Renderer renderer in Renderer.All.ToArray())
            {
                GameObject owner = renderer.gameObject;
                if (owner == null)
                {
                    continue;
                }
                bool visible = renderer.enabled && owner.IsInScene && owner.activeInHierarchy;
                if (visible == renderer.visible)
                {
                    continue;
                }
                renderer.visible = visible;
                if (owner.IsInScene)
                {
                    owner.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
