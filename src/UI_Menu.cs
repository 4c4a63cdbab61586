/*
 * The main menu shows the coin and diamond counts. While it is shown, it also shows the chosen
 * role and pet models through UI_Menu_PreShow, and it removes them on hide. Its handlers are added
 * in Init and removed in Dispose, not on show and hide.
 */
using UnityEngine;

public class UI_Menu : UIBase
{
    public UILabel coinLabel;
    public UILabel diamondLabel;
    // The menu's own buttons and labels, hidden while UI_SelFit is up (UIMenuPart).
    public GameObject menuPart;

    protected override void Init()
    {
        base.Init();
        UIManager.RegisterUIEventHander(UIEventType.UpdataCoinData, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.UIMenuPart, OnEvent);
    }

    protected override void Dispose()
    {
        UIManager.UnregisterUIEventHander(UIEventType.UpdataCoinData, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.UIMenuPart, OnEvent);
        base.Dispose();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // This is reset on every show, so a part hidden by UIMenuPart(false) comes back when the
        // menu reopens.
        menuPart.SetActive(true);
        UpdateCoinLabels();
        UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurrentRoleID);
        // The pet is the one placed at CurrentChoseButton; a pet id of 0 or less shows none.
        UI_Menu_PreShow.Instance.PetShow(SaveDataManager.getPetIDInPos(SaveDataManager.CurrentChoseButton));
    }

    protected override void OnHide()
    {
        UI_Menu_PreShow.Instance.DesCurrentRole();
        UI_Menu_PreShow.Instance.DesCurrentPet();
        base.OnHide();
    }

    void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.UpdataCoinData)
        {
            UpdateCoinLabels();
        }
        else if (eventType == UIEventType.UIMenuPart)
        {
            // The parameter must be a bool, or the cast throws.
            menuPart.SetActive((bool)param);
        }
    }

    void UpdateCoinLabels()
    {
        coinLabel.text = SaveDataManager.CoinCount.ToString();
        diamondLabel.text = SaveDataManager.DiamondCount.ToString();
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_Menu_Start")
        {
            GameFlow.Instance.SetState(StateID.G_RunReady);
        }
        else if (clickedObj.name == "UI_Menu_Fit")
        {
            UIManager.Instance.ShowUI("UI_SelFit");
        }
    }
}
