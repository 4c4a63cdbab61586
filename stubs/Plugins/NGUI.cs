// Stand-in for NGUI (widgets, UIEventListener, NGUITools, tweens): small working replacement, called members only.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// Does nothing in this stub, unlike NGUI, which resizes the widget to fit its content.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    /// <summary>
    /// The text is only stored and nothing is drawn, unlike NGUI's label, which renders it.
    /// </summary>
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIToggle : MonoBehaviour
{
    public bool isChecked
    {
        // The setter is empty, so nothing changes, unlike NGUI, where setting isChecked switches
        // the toggle.
        set { }
    }
}

public class UIButton : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;

    protected abstract void OnUpdate(float factor);

    protected static T Get<T>(GameObject go) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        return tween;
    }

    protected void Play(float time)
    {
        duration = time;
        tweenFactor = 0f;
        enabled = time > 0f;
        if (time <= 0f)
        {
            tweenFactor = 1f;
            OnUpdate(1f);
        }
    }

    void Update()
    {
        tweenFactor = Mathf.Clamp01(tweenFactor + Time.unscaledDeltaTime / duration);
        OnUpdate(tweenFactor);
        if (tweenFactor >= 1f)
        {
            enabled = false;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Get<TweenScale>(go);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Play(duration);
        return tween;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Get<TweenAlpha>(go);
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.alpha : 1f;
        tween.to = alpha;
        tween.Play(duration);
        return tween;
    }

    protected override void OnUpdate(float factor)
    {
        foreach (UIWidget widget in GetComponents<UIWidget>())
        {
            widget.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}
