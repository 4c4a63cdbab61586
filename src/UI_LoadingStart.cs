/*
 * Drives a loading screen whose progress bar follows values pushed through the UI event system.
 * When progress reaches 1, the bar and its text are hidden and a touch-to-start prompt appears,
 * and the next touch-down closes the screen. Init subscribes the progress event and the EasyTouch
 * touch-down handler, and Dispose removes both.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UI_LoadingStart : UIBase
{
    public UISlider LoadingBar;
    public GameObject TouchStart;

    public GameObject LoadingFont;

    float percent = 0;
    void Start()
    {
        LoadingBar.gameObject.SetActive(true);
        LoadingFont.SetActive(true);

        TouchStart.SetActive(false);
    }

    void Update()
    {
    }

    protected override void Init()
    {
        base.Init();
        UIManager.RegisterUIEventHander(UIEventType.UIProgress, OnEvent);
        EasyTouch.On_TouchDown += On_TouchDown;
    }

    protected override void OnShow()
    {
        base.OnShow();

        AudioListener listener = gameObject.GetComponent<AudioListener>();
        if (listener)
        {
            // The listener on this object plays sound only when the host-side sound flag equals
            // exactly 1.
            listener.enabled = JavaCommunication.SoundEnable == 1;
        }

        // Stopping before starting keeps a single OnLoading loop alive when the screen is shown
        // again.
        StopCoroutine("OnLoading");
        StartCoroutine("OnLoading");
    }

    protected override void Dispose()
    {
        base.Dispose();
        UIManager.UnregisterUIEventHander(UIEventType.UIProgress, OnEvent);
        EasyTouch.On_TouchDown -= On_TouchDown;

    }

    void On_TouchDown(Gesture gesture)
    {
        // Touches are ignored until OnEvent has seen progress of at least 1 and activated the
        // prompt.
        if (TouchStart.active)
        {
            UIManager.Instance.CloseUI("UI_LoadingStart");
        }
    }

    void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.UIProgress)
        {
            // The payload must be a boxed float, because an unboxing cast from a boxed int or
            // double throws; 0.5f fills the bar halfway.
            this.percent = (float)param;
            LoadingBar.value = this.percent;
            Debuger.Log(LoadingBar.value + string.Empty + percent);

            if (this.percent >= 1.0f)
            {
                LoadingBar.gameObject.SetActive(false);
                LoadingFont.SetActive(false);

                TouchStart.SetActive(true);

            }
        }
    }

    IEnumerator OnLoading()
    {
        while (IsShowing == true)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void LoadBar()
    {
        // Each call adds 0.01 and wraps to 0 once the value reaches 1, so about 100 calls make one
        // full sweep.
        LoadingBar.value = 0.01f + LoadingBar.value;

        if (LoadingBar.value >= 1.0f)
        {
            LoadingBar.value = 0.0f;
        }
    }
}
