// Stand-in for Unity's scripting runtime: message dispatch by name, coroutine and Invoke scheduling, type lookup by name and Instantiate's deep copy, written for this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

internal static class Messages
{
    internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly Dictionary<(Type, string), (MethodInfo m, Type p)[]> cache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();

    private static (MethodInfo m, Type p)[] Find(Type type, string name)
    {
        if (!cache.TryGetValue((type, name), out (MethodInfo m, Type p)[] found))
        {
            List<(MethodInfo, Type)> list = new List<(MethodInfo, Type)>();
            for (Type t = type; t != null && t.Namespace != "UnityEngine" && list.Count == 0; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.IsGenericMethodDefinition && ps.Length <= 1)
                    {
                        list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
                    }
                }
            }
            cache[(type, name)] = found = list.ToArray();
        }
        return found;
    }

    internal static bool Call(MonoBehaviour target, string name, bool hasArg, object arg, out object result)
    {
        result = null;
        (MethodInfo m, Type p)[] methods = Find(target.GetType(), name);
        int i = Array.FindIndex(methods, x => hasArg ? x.p != null && (arg == null ? !x.p.IsValueType : x.p.IsInstanceOfType(arg)) : x.p == null);
        i = i >= 0 ? i : Array.FindIndex(methods, x => x.p == null || arg == null);
        if (i < 0)
        {
            return false;
        }
        Type pt = methods[i].p;
        object[] args = pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
        try
        {
            result = methods[i].m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return true;
    }

    internal static void Lifecycle(MonoBehaviour mb, string name)
    {
        if (Call(mb, name, false, null, out object result) && result is IEnumerator e)
        {
            Scheduler.Start(mb, e, null);
        }
    }

    internal static bool SendToObject(GameObject go, string name, bool hasArg, object arg)
    {
        bool got = false;
        foreach (Component c in go.components.ToArray())
        {
            if (c is MonoBehaviour mb && !mb.destroyed && Call(mb, name, hasArg, arg, out object result))
            {
                got = true;
                if (result is IEnumerator e && go.activeInHierarchy)
                {
                    Scheduler.Start(mb, e, null);
                }
            }
        }
        return got;
    }
}

internal sealed class CoroutineRun
{
    internal MonoBehaviour owner;
    internal string methodName;
    internal IEnumerator routine;
    internal bool done;
    internal int resumeFrame;
    internal float resumeTime;
    internal CoroutineRun waitRun;
}

internal sealed class InvokeEntry
{
    internal MonoBehaviour owner;
    internal string methodName;
    internal float due, rate;
    internal bool cancelled;
}

internal static class Scheduler
{
    private static readonly List<CoroutineRun> runs = new List<CoroutineRun>();
    private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

    internal static void Clear()
    {
        runs.Clear();
        invokes.Clear();
    }

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        if (routine == null)
        {
            return null;
        }
        if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        CoroutineRun run = new CoroutineRun { owner = owner, methodName = methodName, routine = routine };
        runs.Add(run);
        Advance(run);
        return new Coroutine(run);
    }

    private static void Advance(CoroutineRun run)
    {
        object current;
        try
        {
            if (!run.routine.MoveNext())
            {
                Finish(run);
                return;
            }
            current = run.routine.Current;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Finish(run);
            return;
        }
        run.resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        run.waitRun = current is Coroutine c ? c.run : current is IEnumerator nested ? Start(run.owner, nested, null)?.run : null;
        run.resumeFrame = run.waitRun != null ? 0 : EngineHost.FrameCount + 1;
    }

    private static void Finish(CoroutineRun run)
    {
        run.done = true;
        foreach (CoroutineRun parent in runs.FindAll(p => p.waitRun == run && !p.done))
        {
            Advance(parent);
        }
    }

    internal static void ResumeCoroutines()
    {
        foreach (CoroutineRun run in runs.ToArray())
        {
            if (run.done)
            {
                continue;
            }
            run.done = run.owner.destroyed || !run.owner.go.activeInHierarchy;
            if (!run.done && EngineHost.FrameCount >= run.resumeFrame && Time.time >= run.resumeTime && (run.waitRun == null || run.waitRun.done))
            {
                Advance(run);
            }
        }
        runs.RemoveAll(r => r.done);
    }

    internal static void Stop(MonoBehaviour owner, Predicate<CoroutineRun> match)
    {
        foreach (CoroutineRun run in runs)
        {
            run.done |= ReferenceEquals(run.owner, owner) && match(run);
        }
    }

    internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
    {
        if (!owner.destroyed)
        {
            invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, due = Time.time + time, rate = rate });
        }
    }

    private static bool Matches(InvokeEntry e, MonoBehaviour owner, string methodName)
        => !e.cancelled && ReferenceEquals(e.owner, owner) && (methodName == null || e.methodName == methodName);

    internal static void CancelInvoke(MonoBehaviour owner, string methodName) => invokes.ForEach(e => e.cancelled |= Matches(e, owner, methodName));

    internal static void RunInvokes()
    {
        foreach (InvokeEntry e in invokes.ToArray())
        {
            for (int guard = 0; guard < 10000 && !e.cancelled && e.due <= Time.time; guard++)
            {
                e.cancelled = e.owner.destroyed || e.rate < 0f;
                e.due = e.rate > 0f ? e.due + e.rate : Time.time + 1e-6f;
                if (!e.owner.destroyed && !Messages.Call(e.owner, e.methodName, false, null, out object _))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
                    e.cancelled = true;
                }
            }
        }
        invokes.RemoveAll(e => e.cancelled);
    }
}

internal static class TypeFinder
{
    private static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

    internal static Type Find(string name)
    {
        Type found = null;
        if (string.IsNullOrEmpty(name) || cache.TryGetValue(name, out found))
        {
            return found;
        }
        Type engine = null, other = null;
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
            }
            foreach (Type t in types)
            {
                if (t.FullName == name || (t.Name == name && t.Namespace == null))
                {
                    found ??= t;
                }
                else if (t.Name == name)
                {
                    if (t.Namespace == "UnityEngine")
                    {
                        engine ??= t;
                    }
                    other ??= t;
                }
            }
        }
        found ??= engine ?? other;
        if (found != null)
        {
            cache[name] = found;
        }
        return found;
    }
}

internal static class Cloner
{
    internal static Object Clone(Object original)
    {
        if (Object.IsNull(original))
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        // Only a GameObject can be cloned here: any other Object, such as a Component, fails this
        // cast with an InvalidCastException, unlike Unity's Instantiate, which clones the
        // component's whole GameObject and returns the matching copy of the component.
        GameObject src = (GameObject)original;
        Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        List<GameObject> made = new List<GameObject>();
        EngineHost.templateDepth++;
        try
        {
            CopyObject(src, null, map, made);
        }
        finally
        {
            EngineHost.templateDepth--;
        }
        GameObject root = made[0];
        root.name = src.name + "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in map)
        {
            if (pair.Key is Component && !(pair.Key is Transform))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
        }
        foreach (GameObject go in made)
        {
            go.isTemplate = false;
            EngineHost.scene.Add(go);
        }
        EngineHost.RefreshTree(root);
        return map[original];
    }

    private static void CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
    {
        GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
        made.Add(g);
        g.SetActive(src.activeSelf);
        map[src] = g;
        map[src.transform] = g.transform;
        Transform t = g.transform;
        t.SetParent(parent, false);
        t.localPosition = src.transform.localPosition;
        t.localRotation = src.transform.localRotation;
        t.localScale = src.transform.localScale;
        foreach (Component c in src.components)
        {
            if (!(c is Transform) && !c.destroyed)
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                g.components.Add(nc);
                map[c] = nc;
            }
        }
        foreach (Transform child in src.transform.children)
        {
            CopyObject(child.go, t, map, made);
        }
    }

    private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
    {
        for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Messages.Declared))
            {
#pragma warning disable SYSLIB0050
                // Every field not marked NonSerialized is copied, including private ones without
                // SerializeField, while Unity's Instantiate copies only serialized fields and
                // leaves the rest at the values a new instance starts with.
                if (!f.IsNotSerialized && !f.IsLiteral)
#pragma warning restore SYSLIB0050
                {
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }
    }

    private static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o)
        {
            return map.TryGetValue(o, out Object m) ? m : o;
        }
        if (value is Array a && a.Rank == 1)
        {
            Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++)
            {
                na.SetValue(Remap(a.GetValue(i), map), i);
            }
            return na;
        }
        if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            IList nl = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
            {
                nl.Add(Remap(item, map));
            }
            return nl;
        }
        // Other reference values, such as instances of plain serializable classes, are returned as
        // they are, so the clone shares them with the original, whereas Unity's Instantiate gives
        // the clone its own copy of serialized class fields.
        return value;
    }
}
