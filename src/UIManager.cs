/*
 * Opens and closes UI screens by prefab name and dispatches UI events. Screens are instantiated
 * once under this object and cached by name; ShowUI and CloseUI toggle them through UIBase's entry
 * methods. Events go through a static table of handler lists that RegisterUIEventHander fills and
 * UIEventNotify walks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    /// <summary>
    /// This table is static, so registrations outlive a UIManager until the next Awake, while
    /// screens belong to each instance.
    /// </summary>
    private static Dictionary<UIEventType, List<UIEventHandler>> handlers = new Dictionary<UIEventType, List<UIEventHandler>>();
    private Dictionary<string, UIBase> screens = new Dictionary<string, UIBase>();

    // A new UI Root starts with no handlers (those of an earlier scene's screens are gone).
    void Awake()
    {
        Instance = this;
        handlers.Clear();
    }

    // The screen's UIBase, instantiated under UI Root (and initialised) the first time it is asked for.
    public UIBase GetUI(string uiName)
    {
        UIBase ui;
        // A cached screen whose object was destroyed compares equal to null and is created again.
        if (!screens.TryGetValue(uiName, out ui) || ui == null)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/" + uiName));
            go.name = uiName;
            Transform t = go.transform;
            // Setting parent keeps the world transform, so the prefab's local values are saved and
            // restored to place it under UI Root as built.
            Vector3 pos = t.localPosition;
            Quaternion rot = t.localRotation;
            Vector3 scale = t.localScale;
            t.parent = transform;
            t.localPosition = pos;
            t.localRotation = rot;
            t.localScale = scale;
            ui = go.GetComponent<UIBase>();
            screens[uiName] = ui;
            ui.InitEntry();
        }
        return ui;
    }

    // A screen that is already showing is left as it is.
    public void ShowUI(string uiName, bool flag = false)
    {
        UIBase ui = GetUI(uiName);
        if (ui.IsShowing)
        {
            return;
        }
        Debug.Log("ShowUI " + uiName);
        ui.gameObject.SetActive(true);
        ui.ShowEntry();
    }

    public void CloseUI(string uiName, bool flag = false)
    {
        UIBase ui;
        // Closing an unknown, destroyed or hidden screen does nothing.
        if (screens.TryGetValue(uiName, out ui) && ui != null && ui.IsShowing)
        {
            Debug.Log("CloseUI " + uiName);
            ui.HideEntry();
            ui.gameObject.SetActive(false);
        }
    }

    public bool IsShowing(string uiName)
    {
        UIBase ui;
        return screens.TryGetValue(uiName, out ui) && ui != null && ui.IsShowing;
    }

    // An object[] of one element reaches the handlers as that element.
    public static void UIEventNotify(UIEventType eventType, object param)
    {
        List<UIEventHandler> list;
        // An event with no registered handler is dropped.
        if (!handlers.TryGetValue(eventType, out list))
        {
            return;
        }
        object[] args = param as object[];
        if (args != null && args.Length == 1)
        {
            param = args[0];
        }
        // Handlers run over a copy, so a handler may register or unregister during dispatch; the
        // change applies from the next event.
        foreach (UIEventHandler handler in list.ToArray())
        {
            handler(eventType, param);
        }
    }

    public static void RegisterUIEventHander(UIEventType eventType, UIEventHandler handler)
    {
        List<UIEventHandler> list;
        if (!handlers.TryGetValue(eventType, out list))
        {
            handlers[eventType] = list = new List<UIEventHandler>();
        }
        // A handler added twice is called twice.
        list.Add(handler);
    }

    public static void UnregisterUIEventHander(UIEventType eventType, UIEventHandler handler)
    {
        List<UIEventHandler> list;
        if (handlers.TryGetValue(eventType, out list))
        {
            // Removes one occurrence; a handler that was never added is ignored.
            list.Remove(handler);
        }
    }

    public static void SetLayerRecursively(GameObject go, int layer)
    {
        // Hands the object and layer to NGUITools.SetLayer.
        NGUITools.SetLayer(go, layer);
    }
}
