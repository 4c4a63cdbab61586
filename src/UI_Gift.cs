/*
 * Show points the shared screen at one gift and an optional callback. Buy asks the billing bridge
 * with the gift's pay id, and Close answers like a failed purchase. OnPurchase grants the gift
 * only on result 0. Grant then credits currency or sets role levels and raises the matching UI
 * event.
 */
using System;
using UnityEngine;

// The gift offers; buying asks the billing SDK and only a paid answer grants the gift.
public class UI_Gift : UIBase
{
    /// <summary>
    /// The order fixes the pay ids: each is the gift's index plus one, so SuperValue is 1 and
    /// ZZGUpLevel is 6.
    /// </summary>
    private static readonly string[] Gifts = { "SuperValue", "Fit", "Super", "BBTUpLevel", "ZZGBuy", "ZZGUpLevel" };

    public UILabel titleLabel;

    private string giftName;
    private Action<bool> onResult;

    public static void Show(string giftName, Action<bool> onResult = null)
    {
        UI_Gift ui = (UI_Gift)UIManager.Instance.GetUI("UI_Gift");
        ui.giftName = giftName;
        ui.onResult = onResult;
        ui.titleLabel.text = giftName;
        UIManager.Instance.ShowUI("UI_Gift");
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_Gift_Buy")
        {
            // A name not in Gifts gives IndexOf -1, and so pay id 0.
            JavaCommunication.Instance.Purchase(Array.IndexOf(Gifts, giftName) + 1, OnPurchase);
        }
        else if (clickedObj.name == "UI_Gift_Close")
        {
            OnPurchase(1);
        }
    }

    // Closes first: the grant's events and the callback may open the next gift.
    void OnPurchase(int result)
    {
        // These are read before Hide so that the grant and the callback use this purchase's gift
        // and callback, even if a Show during them replaces the fields.
        string gift = giftName;
        Action<bool> callback = onResult;
        Hide();
        if (result == 0)
        {
            Grant(gift);
        }
        if (callback != null)
        {
            callback(result == 0);
        }
    }

    static void Grant(string gift)
    {
        // A name with no case grants nothing, but the callback still gets true on result 0.
        switch (gift)
        {
            case "SuperValue":
                SaveDataManager.CoinCount += 20000;
                SaveDataManager.DiamondCount += 200;
                SaveDataManager.Gift_SuperValue_Status = 1;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                break;
            case "Fit":
                // Fit raises roles 2 and 1 to their level caps and gives role 101 level 1.
                SaveDataManager.setRoleLevel(2, RoleAssetmanager.Instance.GetLevelUpper(2));
                SaveDataManager.setRoleLevel(1, RoleAssetmanager.Instance.GetLevelUpper(1));
                SaveDataManager.setRoleLevel(101, 1);
                SaveDataManager.Gift_Fit_Status = 1;
                UIManager.UIEventNotify(UIEventType.FitBuyFirstTime, true);
                break;
            case "Super":
                SaveDataManager.DiamondCount += 1000;
                SaveDataManager.Gift_Super_Status = 1;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                break;
            case "BBTUpLevel":
                SaveDataManager.setRoleLevel(1, RoleAssetmanager.Instance.GetLevelUpper(1));
                UIManager.UIEventNotify(UIEventType.BBTUpLevel, true);
                break;
            case "ZZGBuy":
                SaveDataManager.setRoleLevel(2, 1);
                UIManager.UIEventNotify(UIEventType.ZZGBuy, true);
                break;
            case "ZZGUpLevel":
                SaveDataManager.setRoleLevel(2, RoleAssetmanager.Instance.GetLevelUpper(2));
                UIManager.UIEventNotify(UIEventType.ZZGUpLevel, true);
                break;
        }
    }
}
