/*
 * Stand-ins for Unity's Animator, audio, rendering types and inspector attributes. They keep
 * values and nothing more: an Animator keeps its parameters (its states are never in transition),
 * an AudioSource remembers the last clip it played, materials keep their named values, renderers
 * their meshes and materials. Camera.main is the enabled camera tagged "MainCamera".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>
        /// The trigger stays set until ResetTrigger or Rebind, since nothing consumes it; in Unity,
        /// a transition that uses a trigger clears it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = "trigger";
        public void ResetTrigger(string name) => parameters.Remove(name);
        public bool IsInTransition(int layerIndex) => false;
        public void Rebind() => parameters.Clear();

        /// <summary>The parameters that are set, for the inspector.</summary>
        public string values => string.Join(", ", parameters.Where(p => !false.Equals(p.Value) && !0.Equals(p.Value)).Select(p => p.Key + "=" + p.Value));
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;

        /// <summary>The source that played last, for the host's screen.</summary>
        public static AudioSource lastPlayed { get; internal set; }
        public AudioClip lastClip { get; private set; }

        public void Play() => PlayOneShot(clip, volume);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            lastClip = clip;
            lastPlayed = this;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always gives a new shader, even for a name that exists nowhere; Unity's Shader.Find
        /// gives null then.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Shader shader { get; }
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public Vector4 GetVector(string name) => values.TryGetValue(name, out var v) && v is Vector4 f ? f : default;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public override string ToString() => name + " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}";
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        public Vector2[] uv2 { get; set; }
    }

    public class Sprite : Object { }

    public class RenderTexture : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// This gives the shared material itself, so changes reach every renderer that shares it;
        /// Unity's material gives this renderer its own copy on first use.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Camera : Behaviour
    {
        internal readonly RenderTexture source = new RenderTexture { name = "source" }, destination = new RenderTexture { name = "destination" };

        public static Camera main =>
            PlayerLoop.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public enum HideFlags { DontSave = 52 }

    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
