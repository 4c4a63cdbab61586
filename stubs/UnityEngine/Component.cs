// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour (coroutines, Invoke), yield instructions and ScriptableObject, written for this project's callers.
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    [NonSerialized] internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name; set => go.name = value; }
    public bool active { get => go.active; set => go.active = value; }
    public AudioSource audio => go.audio;
    public Renderer renderer => go.renderer;
    public Collider collider => go.collider;
    public T GetComponent<T>() where T : Component => go.GetComponent<T>();
    public Component GetComponent(string type) => go.GetComponent(type);
    public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
    public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
}

public class Behaviour : Component
{
    private bool isEnabled = true;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (isEnabled != value)
            {
                isEnabled = value;
                EngineHost.RefreshComponent(this);
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool awoken, enableSent, started;

    public static void print(object message) => Debug.Log(message);

    public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);

    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

    public Coroutine StartCoroutine(string methodName, object value)
    {
        if (!Messages.Call(this, methodName, value != null, value, out object result))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
        }
        return result is IEnumerator e ? Scheduler.Start(this, e, methodName) : null;
    }

    public void StopCoroutine(string methodName) => Scheduler.Stop(this, r => r.methodName == methodName);
    public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
}

public class YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal readonly CoroutineRun run;

    internal Coroutine(CoroutineRun run) => this.run = run;
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class ScriptableObject : Object
{
}
