// Stand-in for iTween: MoveTo/MoveBy/RotateBy/ShakeRotation driven per frame, with ping-pong loops and oncomplete.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        /// <summary>
        /// Only linear exists, and movement is always a plain lerp, unlike iTween, whose default
        /// ease is easeOutExpo.
        /// </summary>
        linear,
    }

    public enum LoopType
    {
        none,
        pingPong,
    }

    public string type;
    public float time = 1f;
    public LoopType loopType;

    private Hashtable args = new Hashtable();
    private bool running;
    private bool reverse;
    private float elapsed;
    private Vector3 from;
    private Vector3 to;
    private Vector3 last;
    private Quaternion startRotation;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move");
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "moveby");
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate");
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, args, "shake");
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    /// <summary>
    /// Draws nothing here, unlike iTween, which draws the path as gizmos.
    /// </summary>
    public static void DrawPath(Vector3[] path, Color color)
    {
    }

    private static void Launch(GameObject target, Hashtable args, string type)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        foreach (DictionaryEntry e in args)
        {
            tween.args[e.Key.ToString().ToLower()] = e.Value;
        }
        // Only time, looptype, position, x, y, z, oncomplete and oncompletetarget are read. iTween
        // arguments such as delay and easetype have no effect in this stub.
        tween.time = tween.Float("time", 1f);
        tween.loopType = (LoopType)tween.Enum(typeof(LoopType), "looptype");
    }

    private float Float(string key, float fallback)
    {
        return args.Contains(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    private int Enum(System.Type enumType, string key)
    {
        object v = args[key];
        if (v is string)
        {
            v = System.Enum.Parse(enumType, (string)v, true);
        }
        return v == null ? 0 : System.Convert.ToInt32(v);
    }

    private Vector3 Axes(Vector3 v)
    {
        return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z));
    }

    private void Begin()
    {
        running = true;
        startRotation = transform.localRotation;
        Vector3 amount = Axes(Vector3.zero);
        from = Vector3.zero;
        to = type == "rotate" ? amount * 360f : amount;
        if (type == "move")
        {
            from = transform.position;
            object position = args["position"];
            to = position is Vector3 ? (Vector3)position : Axes(from);
        }
    }

    void Update()
    {
        if (!running)
        {
            Begin();
        }
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(reverse ? 1f - p : p, p);
        if (p < 1f)
        {
            return;
        }
        elapsed = 0f;
        if (loopType == LoopType.pingPong)
        {
            reverse = !reverse;
        }
        else
        {
            enabled = false;
            Destroy(this);
            Complete();
        }
    }

    private void Apply(float p, float progress)
    {
        Vector3 v = Vector3.Lerp(from, to, p);
        if (type == "move")
        {
            transform.position = v;
        }
        else if (type == "shake")
        {
            float k = 1f - progress;
            transform.localRotation = startRotation * Quaternion.Euler(Random.Range(-to.x, to.x) * k, Random.Range(-to.y, to.y) * k, Random.Range(-to.z, to.z) * k);
        }
        else
        {
            Vector3 d = v - last;
            last = v;
            if (type == "moveby")
            {
                transform.position += transform.rotation * d;
            }
            else
            {
                transform.localRotation = transform.localRotation * Quaternion.Euler(d);
            }
        }
    }

    private void Complete()
    {
        string method = args["oncomplete"] as string;
        if (method == null)
        {
            return;
        }
        GameObject target = args["oncompletetarget"] as GameObject;
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage(method);
    }
}
