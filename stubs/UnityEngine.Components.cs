// Stand-in for UnityEngine's components and assets that the game touches: Camera (orthographic),
// renderers, meshes, 2D colliders and body, audio, materials and textures, and the inspector
// attributes. There is no renderer, physics engine or sound device: these only hold their values,
// and the host hands in what the engine would compute.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;

        public Camera() { main = this; }

        /// <summary>The camera made last.</summary>
        public static Camera main { get; private set; }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(center.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                               center.y + (position.y - 0.5f) * 2 * orthographicSize,
                               center.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];

        /// <summary>A copy each way, as Unity gives.</summary>
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector3 velocity;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color = Color.white;

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture value; return textures.TryGetValue(name, out value) ? value : null; }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public class SerializeField : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only the namespace is used (UImanager imports it); scenes are loaded through Application.</summary>
    public static class SceneManager
    {
    }
}
