/*
 * Asset managers that build game objects from Resources prefabs in fixed folders, put them on a
 * render layer, and read role, mount and reward rows through DataFileManager. Effects, audio clips
 * and interact items reach callers through callbacks that run before the call returns, and each
 * PreLoadAsset coroutine yields once and finishes. Role and mount lookups search the cached list
 * by ID on every call. The reward score weights this run's counters in GameFlow.OneTurnData by the
 * configured RewardList rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using UnityEngine;
using Object = UnityEngine.Object;

public class EffectAssetManager
{
    private static EffectAssetManager _instance;

    public static EffectAssetManager Instance { get { return _instance ?? (_instance = new EffectAssetManager()); } }

    public IEnumerator PreLoadAsset()
    {
        yield return null;
    }

    public static void CreateEffect(string name, Vector3 position, Action<GameObject> onCreated)
    {
        GameObject go = AssetLoader.Create("Prefabs/Effects/", name);
        // The position is set before the callback runs, so the callback receives an already placed
        // effect.
        go.transform.position = position;
        onCreated(go);
    }

    public static void CreateEffect(string name, Transform parent, Action<GameObject> onCreated)
    {
        // This overload parents the effect under the given transform with a zeroed local transform
        // through AttachObject.
        onCreated(AssetLoader.AttachObject(AssetLoader.Create("Prefabs/Effects/", name), parent.gameObject, false));
    }

    public static void DestroyEffect(GameObject effect, float delay)
    {
        // Unity removes the effect after delay seconds rather than at once.
        Object.Destroy(effect, delay);
    }
}

public class AudioAssetManager
{
    private static AudioAssetManager _instance;

    public static AudioAssetManager Instance { get { return _instance ?? (_instance = new AudioAssetManager()); } }

    public IEnumerator PreLoadAsset()
    {
        yield return null;
    }

    public void GetAsset(string name, Action<Object> onLoaded)
    {
        // The callback gets the clip at Sounds/<name>, or null when Resources finds none there.
        onLoaded(Resources.Load<AudioClip>("Sounds/" + name));
    }
}

public class InteractAssetManager
{
    private static InteractAssetManager _instance;

    public static InteractAssetManager Instance { get { return _instance ?? (_instance = new InteractAssetManager()); } }

    public IEnumerator PreLoadAsset()
    {
        yield return null;
    }

    public void CreateItem(string fileName, Action<GameObject> onCreated)
    {
        onCreated(AssetLoader.Create("Prefabs/Items/", fileName));
    }
}

public class PlayerAssetManager
{
    public static GameObject CreatePlayer(string name, int layer)
    {
        GameObject go = AssetLoader.Create("Prefabs/Roles/", name);
        // The new object is put on the given layer before it is returned, so callers receive it
        // already layered.
        NGUITools.SetLayer(go, layer);
        return go;
    }
}

public class PetAssetManager
{
    public static GameObject CreatPet(string name, int layer)
    {
        GameObject go = AssetLoader.Create("Prefabs/Pets/", name);
        NGUITools.SetLayer(go, layer);
        return go;
    }
}

public class MountAssetManager
{
    private static MountAssetManager _instance;

    public static MountAssetManager Instance { get { return _instance ?? (_instance = new MountAssetManager()); } }

    public static GameObject CreateMount(string model, int layer)
    {
        GameObject go = AssetLoader.Create("Prefabs/Mounts/", model);
        NGUITools.SetLayer(go, layer);
        return go;
    }

    private MountData Get(int mountID)
    {
        // An unknown ID gives null, and both callers below read fields from the result, so the ID
        // must exist in MountList.
        return DataFileManager.Instance.GetData<MountData>("MountList").Find(m => m.ID == mountID);
    }

    public string GetMountModel(int mountID)
    {
        return Get(mountID).Model;
    }

    public int[] GetMountSkill(int mountID)
    {
        MountData m = Get(mountID);
        // The two skill IDs are returned in a fixed order: SkillOne first, then SkillTwo.
        return new int[] { m.SkillOne, m.SkillTwo };
    }
}

public class RoleAssetmanager
{
    private static RoleAssetmanager _instance;

    public static RoleAssetmanager Instance { get { return _instance ?? (_instance = new RoleAssetmanager()); } }

    private RoleData Get(int roleID)
    {
        return DataFileManager.Instance.GetData<RoleData>("Role").Find(r => r.ID == roleID);
    }

    public string GetRoleData(int roleID)
    {
        return Get(roleID).Model;
    }

    public int GetLevelUpper(int roleID)
    {
        return Get(roleID).LevelUpper;
    }

    public float GetGhostDrugPro()
    {
        // Both per-role values are read for the role currently stored in
        // SaveDataManager.CurrentRoleID.
        return Get(SaveDataManager.CurrentRoleID).GhostDrugPro;
    }

    public float GetTouchCoinPro()
    {
        return Get(SaveDataManager.CurrentRoleID).TouchCoinPro;
    }
}

public class RewardAssetManager
{
    private static RewardAssetManager _instance;

    public static RewardAssetManager Instance { get { return _instance ?? (_instance = new RewardAssetManager()); } }

    public int CurrentScore()
    {
        SettlementData d = GameFlow.Instance.OneTurnData;
        int score = 0;
        // Each row multiplies the named counter by its weight and adds it to the total. For
        // example, rows {coins, 2} and {meters, 1} with 10 coins and 300 meters give 320. A
        // counter name not in the switch adds nothing, and a duplicate row counts twice.
        foreach (RewardData r in DataFileManager.Instance.GetData<RewardData>("RewardList"))
        {
            switch (r.Counter)
            {
                case "coins": score += d.coins * r.Weight; break;
                case "silverCoins": score += d.silverCoins * r.Weight; break;
                case "copperCoins": score += d.copperCoins * r.Weight; break;
                case "meters": score += d.meters * r.Weight; break;
                case "monsters": score += d.monsters * r.Weight; break;
                case "luckyCoins": score += d.luckyCoins * r.Weight; break;
                case "petDebris": score += d.petDebris * r.Weight; break;
            }
        }
        return score;
    }
}
