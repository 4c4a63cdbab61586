/*
 * ShowPro fills and shows the shared screen with the name and callback, but only while the static
 * counter is zero. Later calls are dropped, and their callbacks are never called, until
 * ClearUserCount resets the counter. Use or Close hides the screen before answering "sprint" or
 * "cancel".
 */
using System;
using UnityEngine;

// The start-boost offer, at most once per run.
public class UI_ActionPro : UIBase
{
    public UILabel nameLabel;

    private static int userCount;
    private Action<string> onResult;

    public static void ClearUserCount()
    {
        userCount = 0;
    }

    public static void ShowPro(string proName, Action<string> onResult)
    {
        if (userCount > 0)
        {
            return;
        }
        userCount++;
        UI_ActionPro ui = (UI_ActionPro)UIManager.Instance.GetUI("UI_ActionPro");
        ui.onResult = onResult;
        ui.nameLabel.text = proName;
        UIManager.Instance.ShowUI("UI_ActionPro");
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_ActionPro_Use" || clickedObj.name == "UI_ActionPro_Close")
        {
            Hide();
            onResult(clickedObj.name == "UI_ActionPro_Use" ? "sprint" : "cancel");
        }
    }
}
