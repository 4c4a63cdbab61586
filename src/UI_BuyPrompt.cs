/*
 * Show points the shared screen at a kind and a callback, then labels the package. Buy sends pay
 * id 8 for "Coin", or 9 for any other kind, to the billing bridge; Close answers like a failed
 * purchase with result 1. OnPurchase hides the screen. Only on result 0 does it credit the package
 * and add 29 to Recharge. It then passes success to the callback.
 */
using System;
using UnityEngine;

// Offers a coin or diamond package when the player cannot pay; closes either way.
public class UI_BuyPrompt : UIBase
{
    public UILabel contentLabel;

    private string kind;
    private Action<bool> onResult;

    public static void Show(string kind, Action<bool> onResult)
    {
        UI_BuyPrompt ui = (UI_BuyPrompt)UIManager.Instance.GetUI("UI_BuyPrompt");
        ui.kind = kind;
        ui.onResult = onResult;
        ui.contentLabel.text = kind == "Coin" ? "120000" : "580";
        UIManager.Instance.ShowUI("UI_BuyPrompt");
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_BuyPrompt_Buy")
        {
            JavaCommunication.Instance.Purchase(kind == "Coin" ? 8 : 9, OnPurchase);
        }
        else if (clickedObj.name == "UI_BuyPrompt_Close")
        {
            OnPurchase(1);
        }
    }

    void OnPurchase(int result)
    {
        Action<bool> callback = onResult;
        Hide();
        if (result == 0)
        {
            if (kind == "Coin")
            {
                SaveDataManager.CoinCount += 120000;
            }
            else
            {
                SaveDataManager.DiamondCount += 580;
            }
            SaveDataManager.Recharge += 29;
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        }
        callback(result == 0);
    }
}
