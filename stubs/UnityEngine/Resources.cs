// Stand-in for Unity's UnityEngine.Resources: prefab JSON into template hierarchies, ScriptableObject assets, text, and blank placeholders for missing art, written for this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine;

public sealed class Resources
{
    private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
    private static readonly HashSet<string> reported = new HashSet<string>();

    internal static void ClearCache()
    {
        cache.Clear();
        reported.Clear();
    }

    /// <summary>
    /// Without a type this stub only looks for a prefab or a text asset, so a Material, AudioClip
    /// or ScriptableObject at the path is never returned, unlike Unity, which returns the first
    /// asset of any type found there.
    /// </summary>
    public static Object Load(string path) => Load(path, typeof(Object));

    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    public static Object Load(string path, Type type)
    {
        foreach (Type t in type == typeof(Object) ? new[] { typeof(GameObject), typeof(TextAsset) } : new[] { type })
        {
            if (cache.TryGetValue(t.FullName + "|" + path, out Object hit) && !Object.IsNull(hit))
            {
                return hit;
            }
        }
        Object made = Make(path, type);
        if (made != null)
        {
            cache[made.GetType().FullName + "|" + path] = made;
        }
        return made;
    }

    private static Object Make(string path, Type type)
    {
        string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        string file = Array.Find(new[] { path + ".json", path + ".txt", path }, p => File.Exists(Path.Combine(root, p)));
        string shortName = path.Substring(path.LastIndexOf('/') + 1);
        string text = file == null ? null : File.ReadAllText(Path.Combine(root, file));
        bool json = file != null && file.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
        if (text != null && type == typeof(TextAsset))
        {
            return new TextAsset(text) { name = shortName };
        }
        if (json && typeof(ScriptableObject).IsAssignableFrom(type))
        {
            using JsonDocument doc = JsonDocument.Parse(text);
            Object so = (Object)RuntimeHelpers.GetUninitializedObject(type);
            so.name = shortName;
            SetFields(so, doc.RootElement, null);
            return so;
        }
        if (json && (type == typeof(GameObject) || type == typeof(Object)))
        {
            using JsonDocument doc = JsonDocument.Parse(text);
            JsonElement e = doc.RootElement;
            if (e.ValueKind == JsonValueKind.Object && (e.TryGetProperty("components", out _) || e.TryGetProperty("children", out _)))
            {
                List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject go = AsTemplate(() => Build(e, null, pending));
                pending.ForEach(p => SetFields(p.Key, p.Value, go));
                return go;
            }
        }
        if (text != null && type == typeof(Object))
        {
            return new TextAsset(text) { name = shortName };
        }
        // A missing GameObject, Material or AudioClip gives a blank placeholder named after the
        // last path segment in this stub, unlike Unity, where Resources.Load returns null when no
        // asset exists at the path.
        Object blank = type == typeof(GameObject) || type == typeof(Object) ? AsTemplate(() => new GameObject(shortName))
            : type == typeof(Material) ? new Material { name = shortName }
            : type == typeof(AudioClip) ? new AudioClip { name = shortName }
            : null;
        // Unity's Resources.Load logs nothing for a missing path, while this stub logs once per
        // path until ClearCache resets the record.
        if (reported.Add(path))
        {
            Debug.Log("Resources: missing " + path + (blank != null ? ", blank placeholder" : ""));
        }
        return blank;
    }

    private static GameObject AsTemplate(Func<GameObject> make)
    {
        EngineHost.templateDepth++;
        try
        {
            return make();
        }
        finally
        {
            EngineHost.templateDepth--;
        }
    }

    private static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
    {
        GameObject go = new GameObject(Str(e, "name") ?? "GameObject") { tag = Str(e, "tag") };
        go.layer = e.TryGetProperty("layer", out JsonElement layer) ? layer.GetInt32() : 0;
        go.SetActive(!e.TryGetProperty("active", out JsonElement act) || act.ValueKind != JsonValueKind.False);
        go.transform.SetParent(parent, false);
        List<Component> used = new List<Component>();
        foreach (JsonElement c in Items(e, "components"))
        {
            Type t = TypeFinder.Find(Str(c, "type"));
            Component comp = t == null ? null : go.GetComponent(t);
            comp = comp == null || comp.GetType() != t || used.Contains(comp) ? (t == null ? null : go.AddComponent(t)) : comp;
            if (comp == null)
            {
                Debug.LogError("Resources: cannot add component '" + Str(c, "type") + "' in prefab " + go.name);
                continue;
            }
            used.Add(comp);
            if (c.TryGetProperty("fields", out JsonElement fields))
            {
                pending.Add(new KeyValuePair<Component, JsonElement>(comp, fields.Clone()));
            }
        }
        foreach (JsonElement k in Items(e, "children"))
        {
            Build(k, go.transform, pending);
        }
        return go;
    }

    private static IEnumerable<JsonElement> Items(JsonElement e, string key)
        => e.TryGetProperty(key, out JsonElement a) && a.ValueKind == JsonValueKind.Array ? a.EnumerateArray() : new JsonElement[0];

    private static string Str(JsonElement e, string key) => e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

    private static FieldInfo FindField(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Messages.Declared);
            if (f != null && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
            {
                return f;
            }
        }
        return null;
    }

    private static void SetFields(object target, JsonElement fields, GameObject root)
    {
        Type type = target.GetType();
        foreach (JsonProperty p in fields.EnumerateObject())
        {
            FieldInfo f = FindField(type, p.Name);
            PropertyInfo prop = f == null ? type.GetProperty(p.Name) : null;
            prop = prop?.DeclaringType.Namespace == "UnityEngine" ? prop : null;
            try
            {
                if (f != null)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, root));
                }
                else if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
                }
                else
                {
                    Debug.LogWarning("Resources: " + type.Name + " has no field '" + p.Name + "'");
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Resources: bad value for " + type.Name + "." + p.Name + ": " + ex.Message);
            }
        }
    }

    private static float[] Floats(JsonElement v)
    {
        List<float> list = new List<float>();
        foreach (JsonElement x in v.EnumerateArray())
        {
            list.Add(x.GetSingle());
        }
        list.AddRange(new float[Math.Max(0, 3 - list.Count)]);
        return list.ToArray();
    }

    private static object Convert(JsonElement v, Type t, GameObject root)
    {
        if (v.ValueKind == JsonValueKind.Null)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
        if (t == typeof(string))
        {
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        }
        if (t.IsEnum)
        {
            return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
        }
        if (t.IsPrimitive)
        {
            object raw = v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetDouble() : v.GetBoolean();
            return System.Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
        }
        if (t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion))
        {
            float[] f = Floats(v);
            return t == typeof(Vector3) ? new Vector3(f[0], f[1], f[2])
                : t == typeof(Color) ? new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f)
                : f.Length > 3 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
        }
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            string path = v.GetString();
            Transform target = root == null ? null : path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (target == null)
            {
                Debug.LogWarning("Resources: no object '" + path + "' in prefab " + root?.name);
            }
            return target == null ? null : t == typeof(GameObject) ? target.go : target.go.GetComponent(t);
        }
        if (typeof(Object).IsAssignableFrom(t))
        {
            return Load(v.GetString(), t);
        }
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
            foreach (JsonElement x in v.EnumerateArray())
            {
                list.Add(Convert(x, et, root));
            }
            if (!t.IsArray)
            {
                return list;
            }
            Array a = Array.CreateInstance(et, list.Count);
            list.CopyTo(a, 0);
            return a;
        }
        object obj = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null
            ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t);
        SetFields(obj, v, root);
        return obj;
    }
}
