using System;
using UnityEngine;

public class UI_TipFrame_Alone : UIBase
{
    public UILabel titleLabel;
    public UILabel contentLabel;

    private Action<bool> onResult;

    public static void ShowTip(string title, string content, Action<bool> onResult)
    {
        UI_TipFrame_Alone ui = (UI_TipFrame_Alone)UIManager.Instance.GetUI("UI_TipFrame_Alone");
        ui.titleLabel.text = title;
        ui.contentLabel.text = content;
        ui.onResult = onResult;
        UIManager.Instance.ShowUI("UI_TipFrame_Alone");
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_TipFrame_Alone_OK")
        {
            if (onResult == null)
            {
                Hide();
            }
            else
            {
                onResult(true);
            }
        }
    }
}
