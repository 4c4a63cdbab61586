/*
 * Show fills in the title, content and callback of the screen it is given by name, so
 * UI_TipFrame_Alone reuses it with its own screen. Any of the three buttons then answers or hides
 * the frame, as the ShowTip comment describes.
 */
using System;
using UnityEngine;

public class UI_TipFrame : UIBase
{
    public UILabel titleLabel;
    public UILabel contentLabel;

    private Action<bool> onResult;

    // With a callback, OK and Cancel only answer it (the callback decides about closing);
    // without one they close the frame.
    public static void ShowTip(string title, string content, Action<bool> onResult)
    {
        Show("UI_TipFrame", title, content, onResult);
    }

    protected static void Show(string screen, string title, string content, Action<bool> onResult)
    {
        // The named screen must hold a UI_TipFrame, or the cast throws.
        UI_TipFrame ui = (UI_TipFrame)UIManager.Instance.GetUI(screen);
        ui.titleLabel.text = title;
        ui.contentLabel.text = content;
        ui.onResult = onResult;
        UIManager.Instance.ShowUI(screen);
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_TipFrame_OK" || clickedObj.name == "UI_TipFrame_Cancel" || clickedObj.name == "UI_TipFrame_Alone_OK")
        {
            if (onResult == null)
            {
                Hide();
            }
            else
            {
                // OK and Alone_OK answer true; Cancel answers false.
                onResult(clickedObj.name != "UI_TipFrame_Cancel");
            }
        }
    }
}
