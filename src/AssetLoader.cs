/*
 * Loads config text, prefabs, materials and other objects from Unity's Resources folders by
 * joining a folder prefix to a name, and instantiates or parents prefabs. One instance is created
 * on first access and serves the instance loaders, while the placement helpers are static and used
 * by the asset managers.
 */
using System.IO;
using UnityEngine;

public class AssetLoader
{
    private static AssetLoader _instance;

    public static AssetLoader Instance { get { return _instance ?? (_instance = new AssetLoader()); } }

    public string LoadFile(string name)
    {
        TextAsset text = Resources.Load<TextAsset>("Config/" + name);
        if (text == null)
        {
            // A missing config file throws instead of returning null, so a name like "Role" must
            // exist at Resources/Config/Role.
            throw new FileNotFoundException("Config/" + name);
        }
        return text.text;
    }

    public Object LoadAsset(string name, string path)
    {
        return Resources.Load(path + name);
    }

    public Material LoadMaterial(string name, string path)
    {
        return Resources.Load<Material>(path + name);
    }

    public GameObject LoadPreAsset(string name)
    {
        return Resources.Load<GameObject>("Prefabs/UI/" + name);
    }

    public static GameObject AttachObject(GameObject child, GameObject parent, bool flag)
    {
        // The child is parented and its local position, rotation and scale are reset, so it sits
        // exactly at the parent's origin with the parent's orientation and scale.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        return child;
    }

    // Instantiates Resources <path><name> (a blank object when there is no such prefab).
    public static GameObject Create(string path, string name)
    {
        return (GameObject)Object.Instantiate(Resources.Load<GameObject>(path + name));
    }
}
