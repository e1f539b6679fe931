// Stand-in of Unity's engine: assets, rendering, audio and physics components, and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("AudioSource " + name + ": plays " + clip.name + (mute ? " (muted)" : ""));
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
    }

    public class Camera : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        // Box colliders of active objects whose world boxes overlap the query box (rotation left out).
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Component component in EngineHost.components)
            {
                BoxCollider box = component as BoxCollider;
                if (box == null || !box.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 d = box.transform.position + box.center - center;
                Vector3 reach = halfExtents + box.size / 2;
                if (Math.Abs(d.x) <= reach.x && Math.Abs(d.y) <= reach.y && Math.Abs(d.z) <= reach.z)
                {
                    hits.Add(box);
                }
            }
            return hits.ToArray();
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
