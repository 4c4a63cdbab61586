/*
 * Builds the track from scene sections listed in the SceneList data. Each loaded section is
 * instantiated and placed end to end with the previous one of its type. It gets a floor collider
 * and a sky material, is kept in a per-type cache, and is announced through GlobalEvent and
 * OnSceneReady. LoadSceneGroup picks a group of sections and LoadSceneAuto keeps loading from it.
 * RemoveCache and Clear destroy sections.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class SceneAssetManager
{
    private static SceneAssetManager _instance;
    /// <summary>
    /// Every loaded section per type, in load order; RemoveCache indexes into this list.
    /// </summary>
    private readonly Dictionary<SceneData.SceneType, List<SceneRoot>> caches = new Dictionary<SceneData.SceneType, List<SceneRoot>>();
    /// <summary>
    /// The most recently loaded section per type, used as the anchor for the next section.
    /// </summary>
    private readonly Dictionary<SceneData.SceneType, SceneRoot> lastRoots = new Dictionary<SceneData.SceneType, SceneRoot>();
    private List<int> autoIds = new List<int>();
    private int autoNext;

    /// <summary>
    /// Created on first access.
    /// </summary>
    public static SceneAssetManager Instance { get { return _instance ?? (_instance = new SceneAssetManager()); } }

    public Action<SceneRoot> OnSceneReady;
    public SceneData.SceneType currentType;

    public SceneRoot SceneRootNow { get; set; }

    private static List<SceneData> Scenes { get { return DataFileManager.Instance.GetData<SceneData>("SceneList"); } }

    private List<SceneRoot> Cache(SceneData.SceneType type)
    {
        List<SceneRoot> cache;
        if (!caches.TryGetValue(type, out cache))
        {
            caches[type] = cache = new List<SceneRoot>();
        }
        return cache;
    }

    /// <summary>
    /// Loading is synchronous, so onFinish runs after all the sections exist.
    /// </summary>
    public void LoadScenes(int[] ids, Action onFinish)
    {
        foreach (int id in ids)
        {
            LoadSceneNext(id);
        }
        onFinish();
    }

    // Places section id right after the last section of its type (the first one at the origin).
    public void LoadSceneNext(int id)
    {
        SceneData data = Scenes.Find(s => s.ID == id);
        currentType = data.Type;
        SceneRoot last;
        lastRoots.TryGetValue(data.Type, out last);
        GameObject go = AssetLoader.Create("Prefabs/Scenes/", data.ResName);
        go.name = data.ResName;
        // Example: a previous section at z 100 with length 50 puts this one at z 150.
        go.transform.position = last != null ? last.transform.position + new Vector3(0, 0, last.Length) : Vector3.zero;
        SceneRoot root = go.AddComponent<SceneRoot>();
        root.Length = data.Length;
        root.ResName = data.ResName;
        root.SkyMaterial = AssetLoader.Instance.LoadMaterial("sky_" + data.ResName, "Materials/");
        BoxCollider floor = go.AddComponent<BoxCollider>();
        // The floor is 20 wide and 1 thick with its top at the section's y, spanning z from 0 to
        // Length; e.g. a Length of 50 gives a centre at z 25.
        floor.center = new Vector3(0, -0.5f, data.Length / 2);
        floor.size = new Vector3(20, 1, data.Length);
        Cache(data.Type).Add(root);
        lastRoots[data.Type] = root;

        string asset = "InteractObjects_" + data.ResName;
        List<DataOwner_InteractItem> dataCache = ScenceInteractObjectManager.Instance._DataCache;
        // The interact-object data for a resource is loaded once and reused by later sections with
        // the same ResName.
        if (!dataCache.Exists(d => d.resName == asset))
        {
            dataCache.Add(Resources.Load<DataOwner_InteractItem>(asset));
        }
        GlobalEvent.Instance.Notify("Load_Interact_Objects", root);
        if (OnSceneReady != null)
        {
            OnSceneReady(root);
        }
    }

    // Loads every section of a group of that type (index < 0: a random group); LoadSceneAuto
    // then goes on with the same sections in turn.
    public void LoadSceneGroup(SceneData.SceneType type, Action onFinish, int index)
    {
        List<int> groups = new List<int>();
        foreach (SceneData s in Scenes)
        {
            if (s.Type == type && !groups.Contains(s.Group))
            {
                groups.Add(s.Group);
            }
        }
        // A negative index draws one of the distinct group numbers of that type. Otherwise index
        // is used directly as the group number, not as a position in groups.
        int group = index < 0 ? groups[Random.Range(0, groups.Count)] : index;
        autoIds = Scenes.FindAll(s => s.Type == type && s.Group == group).ConvertAll(s => s.ID);
        autoNext = 0;
        LoadScenes(autoIds.ToArray(), onFinish);
    }

    public void LoadSceneAuto(int index)
    {
        // Example: with three ids, repeated calls with -1 load positions 0, 1, 2, 0 and so on,
        // while a non-negative index picks that position.
        LoadSceneNext(autoIds[index < 0 ? autoNext++ % autoIds.Count : index]);
    }

    public void LoadBackgrounds(Action onFinish)
    {
        onFinish();
    }

    public int GetCacheCount(SceneData.SceneType type)
    {
        return Cache(type).Count;
    }

    public void RemoveCache(SceneData.SceneType type, int index)
    {
        List<SceneRoot> cache = Cache(type);
        Object.Destroy(cache[index].gameObject);
        cache.RemoveAt(index);
    }

    public void Clear(SceneData.SceneType type)
    {
        foreach (SceneRoot root in Cache(type))
        {
            Object.Destroy(root.gameObject);
        }
        Cache(type).Clear();
        // Forgetting the last root makes the next section of this type start at the origin again.
        lastRoots.Remove(type);
    }

    public List<int> GetSceneGroup(SceneData.SceneType type, int group, bool flag)
    {
        List<int> ids = Scenes.FindAll(s => s.Type == type && s.Group == group).ConvertAll(s => s.ID);
        // A Fisher–Yates shuffle of the group's ids, so each order is equally likely.
        for (int i = ids.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int t = ids[i];
            ids[i] = ids[j];
            ids[j] = t;
        }
        return ids;
    }
}
