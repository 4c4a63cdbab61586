/*
 * Small screens and a popup. The pause menu freezes scaled time and the CD progress until Resume.
 * The cartoon ends on a touch or a timer. The daily screen pays a weekday-based coin reward once.
 * ShowProgress shows task progress for two seconds.
 */
using System;
using UnityEngine;

public class UI_Loading : UIBase
{
}

public class UI_SplashScreen : UIBase
{
}

public class UI_PauseMenu : UIBase
{
    protected override void OnShow()
    {
        base.OnShow();
        // Zero stops scaled time, such as deltaTime and Invoke timers, until Resume sets it back
        // to 1.
        Time.timeScale = 0;
        UIManager.UIEventNotify(UIEventType.StopCDProgress, null);
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        if (clickedObj.name == "UI_PauseMenu_Resume")
        {
            Time.timeScale = 1;
            UIManager.UIEventNotify(UIEventType.StartCDProgress, null);
            Hide();
        }
    }
}

// The opening cartoon of the first game: a touch or its end (after 8 s) starts the game.
public class UI_Cartoon : UIBase
{
    protected override void OnShow()
    {
        base.OnShow();
        EasyTouch.On_TouchDown += On_TouchDown;
        Invoke("OnCartoonEnd", 8f);
    }

    protected override void OnHide()
    {
        // Unsubscribing and cancelling the timer here stop a later touch or the 8 s timer from
        // ending the cartoon again after it is hidden.
        EasyTouch.On_TouchDown -= On_TouchDown;
        CancelInvoke("OnCartoonEnd");
        base.OnHide();
    }

    protected override void Dispose()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        base.Dispose();
    }

    void On_TouchDown(Gesture gesture)
    {
        OnCartoonEnd();
    }

    void OnCartoonEnd()
    {
        SaveDataManager.IsFirstGame = 1;
        Hide();
        GlobalEvent.Instance.Notify("Is_Play_Cartoon", true);
    }
}

// The daily login reward: coins growing through the week, taken once a day.
public class UI_DailyLogIn : UIBase
{
    public UILabel rewardLabel;

    private int Reward
    {
        // Sunday counts as 0, so Sunday gives 500 and Saturday (6) gives 3500. The value is read
        // again on claim, so the amount shown and the amount paid can differ if the day changes in
        // between.
        get { return 500 * ((int)DateTime.Now.DayOfWeek + 1); }
    }

    protected override void OnShow()
    {
        base.OnShow();
        rewardLabel.text = Reward.ToString();
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        // Once IsRecReward is 1, the button does nothing and the screen stays open.
        if (clickedObj.name == "UI_EveryDayLogin_RewardBtn" && SaveDataManager.IsRecReward == 0)
        {
            SaveDataManager.CoinCount += Reward;
            SaveDataManager.IsRecReward = 1;
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
            Hide();
        }
    }
}

// The task progress popup UI_Main adds: shows "current/amounts" of the UIShowTip payload, then goes.
public class ShowProgress : MonoBehaviour
{
    public UILabel progressLabel;

    void Awake()
    {
        UIManager.RegisterUIEventHander(UIEventType.UIShowTip, OnEvent);
        // The popup removes itself after 2 s, and OnDestroy then unregisters the handler.
        Destroy(gameObject, 2f);
    }

    void OnDestroy()
    {
        UIManager.UnregisterUIEventHander(UIEventType.UIShowTip, OnEvent);
    }

    void OnEvent(UIEventType eventType, object param)
    {
        // The payload must be an int[] of at least two values; for example, {3, 10} shows "3/10".
        int[] progress = (int[])param;
        progressLabel.text = progress[0] + "/" + progress[1];
    }
}
