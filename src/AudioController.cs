/*
 * Plays sound effects and background music by routing each SoundID to one of three AudioSources.
 * Start requests a clip for every row of the "SoundList" table and stores each one under the
 * SoundID name plus the role ID. The background source is not restarted while it is already
 * playing, but the other sources layer clips with PlayOneShot. SetAudioSource must run once a
 * player object exists: it supplies PlayerAS and fills a pool of six scene-surviving sources that
 * GetAudioSource lends out for 0.2 seconds each. SoundOff silences everything through the global
 * listener volume.
 */
using System.Collections.Generic;
using GameCommon;
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Guarantees that the legacy audio property finds a source on this object, and that source becomes
/// BackgroundAS.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    public static AudioController Instance { get; private set; }

    /// <summary>
    /// Keys are the SoundID text followed by the role number, so SoundID Jump with role 2 is stored
    /// as "Jump2" and with role -1 as "Jump-1".
    /// </summary>
    private Dictionary<string, AudioClip> _audioDict = new Dictionary<string, AudioClip>();

    private List<SoundData> sounds=new List<SoundData>();

    private bool _SoundOff;

    public AudioSource BackgroundAS;
    public AudioSource PlayerAS;
    public AudioSource UIAudio;
    
    public Queue<AudioSource> ASPools = new Queue<AudioSource>(); 

    public bool SoundOff
    {
        get { return _SoundOff; }
        set
        {
            _SoundOff = value;

            // AudioListener.volume is global, so this silences every source in the scene, not only
            // the ones held here.
            AudioListener.volume = _SoundOff ? 0 : 1;

            if (audio)
            {
                audio.mute = this._SoundOff;
            }
        }
    }

    public bool IsPlayBackAudio = true;
    public bool IsPlayPlayerAudio = true;
    // Use this for initialization
    void Start()
    {
        // Instance is assigned in Start, not Awake, so other scripts that read it from their own
        // Awake get null.
        Instance = this;

        BackgroundAS = audio;

        GameObject go = GameObject.Find("2DUICamera");
        if (go != null)
        {
            if(go.GetComponent<AudioSource>() != null)
            {
                UIAudio = go.GetComponent<AudioSource>();
            }
            else
            {
                UIAudio = go.AddComponent<AudioSource>();

            }
        }

        sounds = DataFileManager.Instance.GetData<SoundData>("SoundList");

        foreach (var item in sounds)
        {
            OnLoadAudio(item.SoundID, item.RoleID, item.ResName);
        }
    }

    void OnLoadAudio(SoundID id,int role, string name)
    {
        // An entry appears only after the asset callback has run; until then Play finds no key and
        // returns silently.
        AudioAssetManager.Instance.GetAsset(name,
            (obj) => { _audioDict[id.ToString()+role] = obj as AudioClip; });
    }

    public void Play(SoundID id,int roleID,bool loop=false)
    {
        AudioSource audioSource = BackgroundAS;
        // Routing goes by substring of the enum name: "UI_" and "Jump2" use the UI source,
        // "Background" uses the background source, and every other name uses PlayerAS, which stays
        // null until SetAudioSource is called.
        if (id.ToString().Contains("UI_"))
        {
            audioSource = UIAudio;
        }
        else if (id.ToString().Contains("Background"))
        {
            audioSource = BackgroundAS;
        }
        else if (id.ToString().Contains("Jump2"))
        {
            audioSource = UIAudio;
        }
        else
        {
            audioSource = PlayerAS;
        }
        if (audioSource == BackgroundAS)
        {
            if (IsPlayBackAudio)
            {
                if (SoundOff || audioSource == null || !_audioDict.ContainsKey(id.ToString()+roleID))
                {
                    return;
                }
                audioSource.clip = _audioDict[id.ToString()+roleID];

                audioSource.loop = loop;

                // A background clip that is already playing is not restarted, so repeated calls
                // during a loop change nothing audible.
                if (audioSource.clip != null && !audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
        }
        else
        {
            if (IsPlayPlayerAudio)
            {
                if (SoundOff || audioSource == null || !_audioDict.ContainsKey(id.ToString()+roleID))
                {
                    return;
                }
                audioSource.clip = _audioDict[id.ToString()+roleID];

                audioSource.loop = loop;

                if (audioSource.clip != null)
                {
                    // PlayOneShot lets several effects overlap on the same source instead of
                    // cutting each other off.
                    audioSource.PlayOneShot(audioSource.clip);
                }
                
            }
        }
        
    }

    public void Play(SoundID id,bool loop=false)
    {
        // Role -1 selects clips stored without a role, giving keys such as "Jump-1".
        Play(id, -1, loop);
    }

    public void Stop(bool isBack=false)
    {
        // This early return also skips stopping the UI and player sources whenever sound is off or
        // no background source exists.
        if (SoundOff || BackgroundAS == null) return;

        if (isBack)
        {
            BackgroundAS.Stop();
        }
        else
        {
            if (UIAudio != null)
            {
                UIAudio.Stop();
            }
            if (PlayerAS != null)
            {
                PlayerAS.Stop();
            }
            else
            {
                return;
            }
        }
        
    }

    public void SetAudioSource(GameObject playerObj)
    {
        if (!BackgroundAS)
        {
            BackgroundAS = audio;
        }
        playerObj.AddComponent<AudioListener>();
        PlayerAS = playerObj.AddComponent<AudioSource>();

        // The pool is built only while empty, so later calls for a new player object keep the same
        // six sources; their objects survive scene loads.
        if (ASPools.Count == 0)
        {
            for (int i = 0; i < 6; i++)
            {
                GameObject go = new GameObject("AS");
                DontDestroyOnLoad(go);
                AudioSource _as = go.AddComponent<AudioSource>();
                _as.playOnAwake = false;
                _as.gameObject.SetActive(false);
                ASPools.Enqueue(_as);
            }
        }
    }

    public AudioSource GetAudioSource()
    {
        // Returns null when all six sources are lent out, for example on a seventh request within
        // 0.2 seconds. Each lent source is deactivated after 0.2 s, which stops its audio, and
        // then queued again.
        if (ASPools.Count>0)
        {
            AudioSource _as= ASPools.Dequeue();
            RecyclePool(_as);
            return _as;
        }
        return null;
    }

    void RecyclePool(AudioSource a)
    {
        a.gameObject.SetActive(true);
        CustomerUpdateMono.Instance.SetTimer(0.2f, () =>
        {
            a.gameObject.SetActive(false);
            ASPools.Enqueue(a);
        });
    }

    public bool AudioIsPlay()
    {
        return audio.isPlaying;
    }

    public bool UIAudioIsPlay()
    {
        return UIAudio.audio.isPlaying;
    }
}
