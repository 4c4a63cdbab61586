using System;

// The tip frame with an OK button only.
public class UI_TipFrame_Alone : UI_TipFrame
{
    public static new void ShowTip(string title, string content, Action<bool> onResult)
    {
        Show("UI_TipFrame_Alone", title, content, onResult);
    }
}
