// Stand-in for Unity's assets and state-only media components: Material, clips, TextAsset, Renderer, Skybox, Camera, Light, Animation and audio, written for this project's callers.
using System.Collections.Generic;

namespace UnityEngine;

public class Material : Object
{
    public Color color { get; set; } = Color.white;
}

public sealed class AudioClip : Object
{
}

public class TextAsset : Object
{
    public TextAsset(string text = "") => this.text = text;

    public string text { get; }
}

public class Renderer : Component
{
    private Material[] mats = new Material[0];

    public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set => material = value; }
    public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }
    public Material[] sharedMaterials { get => materials; set => materials = value; }
    public Bounds bounds => new Bounds(transform.position, Collider.Abs(transform.lossyScale));

    public Material material
    {
        // Unlike Unity, which makes a per-renderer copy on first access, this returns the shared
        // material itself, so edits to it reach every renderer sharing it.
        get => sharedMaterial ?? (material = new Material { name = "Default-Material" });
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
}

public sealed class Light : Behaviour
{
}

public sealed class Animation : Behaviour
{
    /// <summary>
    /// Nothing is played and the result is fixed at true, unlike Unity, which returns false when
    /// there is no clip to play.
    /// </summary>
    public bool Play() => true;
}

public sealed class AudioSource : Behaviour
{
    public List<string> PlayedClips = new List<string>();

    public AudioClip clip { get; set; }
    public bool mute { get; set; }
    public bool loop { get; set; }
    public bool playOnAwake { get; set; } = true;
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
