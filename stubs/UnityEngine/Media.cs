// Stand-in for Unity's assets and state-only media components: Material, Shader, textures, clips, TextAsset, Renderer, Skybox, Camera, Light, Animation and audio, written for this project's callers.
using System.Collections.Generic;

namespace UnityEngine;

public class Material : Object
{
    public Material(Shader shader)
    {
        this.shader = shader;
        name = "";
    }

    public Material(Material source)
    {
        name = source.name;
        shader = source.shader;
        color = source.color;
        mainTexture = source.mainTexture;
    }

    public Shader shader { get; set; }
    public Color color { get; set; } = Color.white;
    public Texture mainTexture { get; set; }
}

public class Shader : Object
{
    private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

    public static Shader Find(string name)
    {
        if (!shaders.TryGetValue(name ?? "", out Shader s))
        {
            shaders[name ?? ""] = s = new Shader { name = name };
        }
        return s;
    }
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) => name = "";
}

public sealed class AudioClip : Object
{
    public float length { get; set; }
}

public sealed class AnimationClip : Object
{
    public float length { get; set; } = 1f;
}

public class TextAsset : Object
{
    public TextAsset(string text = "") => this.text = text;

    public string text { get; }
    public override string ToString() => text;
}

public class Renderer : Component
{
    private Material[] mats = new Material[0];

    public bool enabled { get; set; } = true;
    public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set => material = value; }
    public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }
    public Material[] sharedMaterials { get => materials; set => materials = value; }
    public Bounds bounds => new Bounds(transform.position, Collider.Abs(transform.lossyScale));

    public Material material
    {
        get => sharedMaterial ?? (material = new Material((Shader)null) { name = "Default-Material" });
        set
        {
            mats = mats.Length == 0 ? new Material[1] : mats;
            mats[0] = value;
        }
    }
}

public class MeshRenderer : Renderer
{
}

public class SkinnedMeshRenderer : Renderer
{
}

public sealed class Skybox : Behaviour
{
    public Material material { get; set; }
}

public sealed class Camera : Behaviour
{
    public float fieldOfView { get; set; } = 60f;
    public float depth { get; set; }

    public static Camera main
    {
        get
        {
            Camera[] all = System.Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
            return System.Array.Find(all, c => c.CompareTag("MainCamera")) ?? (all.Length > 0 ? all[0] : null);
        }
    }
}

public sealed class Light : Behaviour
{
}

public enum WrapMode
{
    Default = 0,
    Once = 1,
    Clamp = 1,
    Loop = 2,
    PingPong = 4,
    ClampForever = 8
}

public sealed class AnimationState
{
    public string name { get; set; }
    public float speed { get; set; } = 1f;
    public float time { get; set; }
    public float length { get; set; } = 1f;
    public WrapMode wrapMode { get; set; }
}

public sealed class Animation : Behaviour
{
    [System.NonSerialized] private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
    private string playing;

    public AnimationClip clip { get; set; }
    public WrapMode wrapMode { get; set; }
    public bool isPlaying => playing != null;
    public bool IsPlaying(string name) => playing != null && playing == name;
    public bool Play() => Play(clip != null ? clip.name : "");
    public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
    public void Stop() => playing = null;

    public AnimationState this[string name]
    {
        get
        {
            if (!states.TryGetValue(name, out AnimationState s))
            {
                states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
            }
            return s;
        }
    }

    public bool Play(string animation)
    {
        playing = animation;
        this[animation].time = 0f;
        return true;
    }
}

public sealed class AudioSource : Behaviour
{
    public List<string> PlayedClips = new List<string>();

    public AudioClip clip { get; set; }
    public bool mute { get; set; }
    public bool loop { get; set; }
    public bool playOnAwake { get; set; } = true;
    public float volume { get; set; } = 1f;
    public float pitch { get; set; } = 1f;
    public bool isPlaying { get; private set; }
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => PlayedClips.AddRange(clip != null ? new[] { clip.name } : new string[0]);

    public void Play()
    {
        if (clip != null)
        {
            isPlaying = true;
            PlayedClips.Add(clip.name);
        }
    }
}

public sealed class AudioListener : Behaviour
{
    public static float volume { get; set; } = 1f;
}
