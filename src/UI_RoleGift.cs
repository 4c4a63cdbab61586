using System;
using UnityEngine;

// The role package offer. Its caller (UI_SelFit) pays for it (diamonds or the billing SDK) and
// closes it, so Buy and Close only answer.
public class UI_RoleGift : UIBase
{
    public UILabel roleLabel;

    private Action<bool> onResult;

    public static void Show(int roleGiftID, Action<bool> onResult)
    {
        UI_RoleGift ui = (UI_RoleGift)UIManager.Instance.GetUI("UI_RoleGift");
        ui.onResult = onResult;
        ui.roleLabel.text = roleGiftID.ToString();
        UIManager.Instance.ShowUI("UI_RoleGift");
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_RoleGift_Buy" || clickedObj.name == "UI_RoleGift_Close")
        {
            onResult(clickedObj.name == "UI_RoleGift_Buy");
        }
    }
}
