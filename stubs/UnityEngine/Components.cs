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

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public static class ImageConversion
    {
        // Takes the PNG's size from its IHDR chunk; false when the bytes are no PNG.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Only the PNG signature and IHDR size are read and no pixels are decoded, so JPG data
            // gives false here, though Unity's LoadImage decodes JPG too.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G'
                || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            tex.width = BigEndian(data, 16);
            tex.height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored in this stub, while Unity builds the sprite from that
        /// part of the texture around that pivot.
        /// </summary>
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
        /// <summary>
        /// The position is set at once here, while Unity's MovePosition applies it during the
        /// physics step.
        /// </summary>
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
