/*
 * In-game HUD that shows points, distance, FPS, tips, the protection item count and a skill button
 * with a cooldown overlay. Init registers OnEvent for eleven UI events, Dispose removes the same
 * eleven, and OnClickEventEntry routes button taps by object name. The skill cooldown is shared
 * state: _startCoolDown, _cdTime, the integer text in _transformLabel and the fill of _transformSp
 * are set by a tap and counted down by OnCoolDown, which InvokeRepeating calls once a second. The
 * sprite name of _transformBgSp doubles as the skill mode, and it picks which component a tap
 * adds. Task progress reaches GetCondition through a callback, which shows a progress tip at
 * milestone counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
public class UI_Main : UIBase
{
    public UILabel _ProtectCount;
    public UILabel _pointsLabel;
    public UILabel _distanceLabel;
    public UISprite _transformBgSp;
    public UISprite _transformSp;
    public UILabel _transformLabel;
    public Transform _transformEffect;
    public Transform _sheildEffect;
    GameObject PreviewCamera;
    public GameObject parent;
    GameObject showPrefabTip;
    public GameObject _pauseButton;
    public GameObject _gameTip;

    /// <summary>
    /// True from a skill tap until the countdown reaches 0; while it is set, skill taps are ignored
    /// and StartCDProgress may resume the tick.
    /// </summary>
    private bool _startCoolDown;
    //默认15S.
    private float _cdTime = 15.0f;
    private float _elapseTime;

    protected override void Init()
    {
        base.Init();
        UIManager.RegisterUIEventHander(UIEventType.ShowPoints, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowDisctance, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowFPS, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowMainTips, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowSkillTransform, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowSkillSheild, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.StartCDProgress, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.StopCDProgress, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.DisableMainSkill, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowPauseBtn, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowGameTip, OnEvent);
        // This is an assignment, not +=, so it replaces any earlier TaskCondition callback with
        // this HUD's handler.
        TaskAssetManager.Instance.TaskCondition = GetCondition;

    }

    /// <summary>
    /// Creates a tip only while no tip object exists and IsShowTip accepts the counts. A destroyed
    /// tip compares equal to null in Unity, so a later milestone can create a new one. The counts
    /// go on as an int array of current, amounts and task type.
    /// </summary>
    void GetCondition(int current, int amounts, int taskType)
    {
        if (showPrefabTip == null && IsShowTip(current, amounts))
        {
            showPrefabTip = NGUITools.AddChild(parent, AssetLoader.Instance.LoadPreAsset("ShowProgress"));
            showPrefabTip.transform.localPosition = new Vector3(-151, -135, 0);
            UIManager.UIEventNotify(UIEventType.UIShowTip, new int[] {current,amounts,taskType});
        }
    }

    /// <summary>
    /// Unregisters the same eleven events Init registers; both lists must stay in step or a handler
    /// outlives this HUD.
    /// </summary>
    protected override void Dispose()
    {
        UIManager.UnregisterUIEventHander(UIEventType.ShowPoints, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowDisctance, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowFPS, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowMainTips, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowSkillTransform, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowSkillSheild, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.StartCDProgress, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.StopCDProgress, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.DisableMainSkill, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowPauseBtn, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowGameTip, OnEvent);
        base.Dispose();
    }

    /// <summary>
    /// One handler serves every registered event type, so the payload type depends on the event:
    /// number, role id, string or flag.
    /// </summary>
    void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.ShowPoints)
        {
            // Points never go down: a label showing 120 ignores an event carrying 100. The label
            // must hold integer text for int.Parse, which OnShow ensures by setting it to 0.
            if (int.Parse(_pointsLabel.text) > int.Parse(param.ToString()))
            {
                return;
            }
            // On a float payload the "{0:0}" format rounds to a whole number, so 12.6 becomes 13.
            _pointsLabel.text = string.Format("{0:0}", param);
        }
        else if (eventType == UIEventType.ShowDisctance)
        {
            _distanceLabel.text = string.Format("{0:0}", param);

            // Every distance update also pulls the current score and re-raises ShowPoints, so the
            // points label refreshes through the same no-decrease check.
            int score = RewardAssetManager.Instance.CurrentScore();
            UIManager.UIEventNotify(UIEventType.ShowPoints, score);
        }
        else if (eventType == UIEventType.ShowFPS)
        {
            _fpsLabel.text = string.Format("FPS:{0:0}", param);
        }
        else if (eventType == UIEventType.ShowMainTips)
        {
            _tipsLabel.text = param.ToString();
        }
        else if (eventType == UIEventType.ShowSkillTransform)
        {
            // Switching to transform mode drops any running countdown so the button is ready at
            // once, and the cooldown length is recomputed from the role id in the payload.
            CancelInvoke("OnCoolDown");
            _startCoolDown = false;
            _elapseTime = 0;
            _cdTime = getCDTimeByRoleID(int.Parse(param.ToString()));

            // OnClickEventEntry compares against this exact string to choose the transform branch,
            // so the two strings must match.
            _transformBgSp.spriteName = "UI_Menu_Tranform";

            _transformEffect.gameObject.SetActive(true);
            _sheildEffect.gameObject.SetActive(false);
            _transformLabel.gameObject.SetActive(false);
            _transformSp.fillAmount = 0;
        }
        else if (eventType == UIEventType.ShowSkillSheild)
        {
            // Performs the same reset as the transform case, but under this sprite name a tap
            // takes the missile branch in OnClickEventEntry.
            CancelInvoke("OnCoolDown");
            _startCoolDown = false;
            _elapseTime = 0;
            _cdTime = getCDTimeByRoleID(int.Parse(param.ToString()));

            _transformBgSp.spriteName = "UI_Menu_Ivicible";

            _transformEffect.gameObject.SetActive(false);
            _sheildEffect.gameObject.SetActive(true);
            _transformLabel.gameObject.SetActive(false);
            _transformSp.fillAmount = 0;
        }
        else if (eventType == UIEventType.StopCDProgress)
        {
            // Pauses the tick but keeps _startCoolDown and the label text, so StartCDProgress
            // resumes from the remaining seconds.
            CancelInvoke("OnCoolDown");
        }
        else if (eventType == UIEventType.StartCDProgress)
        {
            // Resumes the once-a-second tick, in place of any that runs, only while a cooldown runs;
            // a skill tap starts its own.
            if (_startCoolDown)
            {
                CancelInvoke("OnCoolDown");
                InvokeRepeating("OnCoolDown", 0, 1);
            }
        }
        else if (eventType == UIEventType.DisableMainSkill)
        {
            // Clears the cooldown and hides both effects and the label, leaving the overlay fill
            // at 1.
            CancelInvoke("OnCoolDown");
            _startCoolDown = false;
            _elapseTime = 0;
            _transformEffect.gameObject.SetActive(false);
            _sheildEffect.gameObject.SetActive(false);
            _transformLabel.gameObject.SetActive(false);
            _transformSp.fillAmount = 1;
        }
        else if (eventType == UIEventType.ShowPauseBtn)
        {
            // A payload of 0 hides the pause button and any other integer shows it; non-numeric
            // text throws.
            if (int.Parse(param.ToString()) == 0)
            {
                _pauseButton.active = false;
            }
            else
            {
                _pauseButton.active = true;
            }
        }
        else if (eventType == UIEventType.ShowGameTip)
        {
            // Only these three payload names show a tip; any other string is ignored.
            if (param.ToString() == "EnergyUp")
            {
                PlayGameTip("UI_Main_EnergyUp");
            }
            else if (param.ToString() == "Magnet")
            {
                PlayGameTip("UI_Main_Magnet");
            }
            else if (param.ToString() == "Shield")
            {
                PlayGameTip("UI_Main_Sheild");
            }
        }
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        // Taps are dispatched by GameObject name, so renaming a button in the scene silently drops
        // its handling.
        if (clickedObj.name == "PauseButton")
        {
            UIManager.Instance.ShowUI("UI_PauseMenu");
        }
        else if (clickedObj.name == "SlideButton")
        {

        }
        else if (clickedObj.name == "JumpButton")
        {
            //点击跳转
            if (SaveDataManager.FirsGuide == 0)
            {
                // While the first-guide flag is 0, a jump tap forces the player into Run and sets
                // the flag to 1, so later jump taps do nothing here.
                var player = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
                player.SetState((long)PlayerStateMachine.State.Run);
                SaveDataManager.FirsGuide = 1;
            }
        }
        else if (clickedObj.name == "Protection")
        {
            // The count shown in the label gates use. After a use, the saved count is decremented
            // and the label is rewritten from the saved value.
            if (int.Parse(_ProtectCount.text) > 0)
            {
                if ((GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible == false)
                {
                    ShieldControl powerControl = GameFlow.Instance.LocalPlayerObj.AddComponent<ShieldControl>();
                    powerControl.ControlType = GameCommon.InteractItemType.Shield;
                    SaveDataManager.ProtectionProCount--;
                    JavaCommunication.Instance.OnTDEvent("道具购买与使用", "道具购买与使用", "护盾使用次数");
                    _ProtectCount.text = SaveDataManager.ProtectionProCount.ToString();
                }
            }
        }
        else if (clickedObj.name == "Transform")
        {
            // A public switch that blocks every skill tap while false; it defaults to true.
            if (!_skillBtnEnable)
                return;
            SaveDataManager.FingerGuide_SkillClickStatus = 1;
            // Taps during a running cooldown are ignored.
            if (!_startCoolDown)
            {
                var player = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
                if (_transformBgSp.spriteName == "UI_Menu_Tranform")
                {
                    // Transforming only happens while the player is in Run. In any other state the
                    // tap does nothing and no cooldown starts.
                    if (player.CurrentState == (long)PlayerStateMachine.State.Run)
                    {
                        GameFlow.Instance.LocalPlayerStatus = 1;
                        player.gameObject.AddComponent<HenshinControl>();
                        _startCoolDown = true;
                        _transformSp.gameObject.SetActive(false);
                        _transformEffect.gameObject.SetActive(false);
                        _sheildEffect.gameObject.SetActive(false);
                        _transformLabel.gameObject.SetActive(true);
                        // OnCoolDown parses this text as an int each second, so it must stay an
                        // integer string; 15.0f prints as "15".
                        _transformLabel.text = _cdTime.ToString();

                        // A relay role id, when set, takes precedence over the current role, and
                        // the voice plays only for ids below 100.
                        int currentRoleId = 0;
                        if (SaveDataManager.RelayRoleID != 0)
                        {
                            currentRoleId = SaveDataManager.RelayRoleID;
                        }
                        else
                        {
                            currentRoleId = SaveDataManager.CurrentRoleID;
                        }

                        if (currentRoleId < 100)
                        {
                            AudioController.Instance.Stop(false);
                            AudioController.Instance.Play(SoundID.Voice, currentRoleId);
                        }

                        ////TDGA统计
                        JavaCommunication.Instance.OnTDEvent("主动按键", "主动按键", "使用主动变身的次数");

                        // The first call, at delay 0, only shows the overlay at full fill, so the
                        // visible countdown starts one second later.
                        InvokeRepeating("OnCoolDown", 0, 1);
                    }
                }
                else
                {
                    // Removes any existing missile control before adding a new one. Unity's
                    // Destroy takes effect at the end of the frame, so both components exist until
                    // then.
                    if (GameFlow.Instance.LocalPlayerObj.GetComponent<TransformMissileControl>() != null)
                        UnityEngine.Object.Destroy(GameFlow.Instance.LocalPlayerObj.GetComponent<TransformMissileControl>());
                    GameFlow.Instance.LocalPlayerObj.AddComponent<TransformMissileControl>();
                    _startCoolDown = true;
                    _transformSp.gameObject.SetActive(false);
                    _transformEffect.gameObject.SetActive(false);
                    _sheildEffect.gameObject.SetActive(false);
                    _transformLabel.gameObject.SetActive(true);
                    _transformLabel.text = _cdTime.ToString();

                    //TDGA统计
                    JavaCommunication.Instance.OnTDEvent("主动按键", "主动按键", "使用主动技能按键的次数");
                    InvokeRepeating("OnCoolDown", 0, 1);
                }
            }
        }
    }
	/// <summary>
	/// The ranges are tested in order and share the ends 100 and 500, so the first matching range
	/// wins. With amounts 300, counts 100 through 500 in steps of 100 pass. With amounts 100, only
	/// multiples of 20 up to 100 pass. Amounts above 2000, or negative, accept 1000, 2000 or the
	/// total itself; for 5000 that is 1000, 2000 and 5000.
	/// </summary>
	public bool IsShowTip(int current,int amounts)
	{
        if (amounts >= 0 && amounts <= 100)
        {
            if (current == 20 || current == 40 || current == 60 || current == 80 || current == 100)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (amounts >= 100 && amounts <= 500)
        {
            if (current == 100 || current == 200 || current == 300 || current == 400 || current == 500)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (amounts >= 500 && amounts <= 2000)
        {
            if (current == 400 || current == 800 || current == 1200 || current == 1600 || current == 2000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (current == 1000 || current == 2000 || current == amounts)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
	}
    /// <summary>
    /// Returns a copy of the points label's parent world position, shifted right by 0.13 and down
    /// by 0.11.
    /// </summary>
    public Vector3 PointsPos
    {
        get
        {
            Vector3 pointpos = _pointsLabel.gameObject.transform.parent.position;
            pointpos.x += 0.13f;
            pointpos.y -= 0.11f;

            return pointpos;
        }
    }


    protected override void OnShow()
    {
        _ProtectCount.text = SaveDataManager.ProtectionProCount.ToString();
        base.OnShow();
        _pointsLabel.text = string.Format("{0:0}", "1");
        _startCoolDown = false;
        _transformSp.gameObject.SetActive(false);
        _transformLabel.gameObject.SetActive(false);

        NGUITools.SetActive(_gameTip, false);
        // Points restart at 0 on every show, which the ShowPoints check needs as parseable text.
        _pointsLabel.text = string.Format("0");
        _distanceLabel.text = string.Format("0");

        // The cooldown comes from the current role and ignores any relay role.
        _cdTime = getCDTimeByRoleID(SaveDataManager.CurrentRoleID);

        //根据玩家选择显示技能按钮.
        _transformBgSp.spriteName = "UI_Menu_Tranform";
        _transformEffect.gameObject.SetActive(true);
        _sheildEffect.gameObject.SetActive(false);
        // Ids above 100 get the shield look. An id of exactly 100 keeps the transform look, yet
        // getCDTimeByRoleID gives it the 20-second value.
        if (SaveDataManager.CurrentRoleID > 100)
        {
            _transformBgSp.spriteName = "UI_Menu_Ivicible";
            _transformEffect.gameObject.SetActive(false);
            _sheildEffect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hiding cancels the tick and clears the cooldown, so the next show starts with the skill
    /// ready.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        _startCoolDown = false;
        _transformSp.gameObject.SetActive(false);
        _transformLabel.gameObject.SetActive(false);
        CancelInvoke("OnCoolDown");
    }

    /// <summary>
    /// With _cdTime 15, the first tick shows the overlay at fill 1 with label 15. Each later tick
    /// removes 1/15 of the fill and one second from the label, and at 0 the button resets, fifteen
    /// ticks after the first.
    /// </summary>
    private void OnCoolDown()
    {
        if (_startCoolDown)
        {
            if (_transformSp.active == false)
            {
                _transformSp.gameObject.SetActive(true);
                _transformSp.fillAmount = 1;
                _transformLabel.gameObject.SetActive(true);
            }
            else
            {
                _transformSp.fillAmount -= 1.0f / _cdTime;
                _transformLabel.text = (int.Parse(_transformLabel.text) - 1).ToString();
                if (int.Parse(_transformLabel.text) <= 0)
                {
                    _transformSp.fillAmount = 1;
                    _transformSp.gameObject.SetActive(false);
                    _transformLabel.gameObject.SetActive(false);
                    _startCoolDown = false;
                    _transformEffect.gameObject.SetActive(true);
                    _sheildEffect.gameObject.SetActive(false);

                    // The ready effect is restored from the current role id, matching the look
                    // chosen in OnShow.
                    if (SaveDataManager.CurrentRoleID > 100)
                    {
                        _transformEffect.gameObject.SetActive(false);
                        _sheildEffect.gameObject.SetActive(true);
                    }

                    CancelInvoke("OnCoolDown");
                }
            }
        }
    }

    /// <summary>
    /// Roles below 100 take their interval from save data, minus 10 for role 3 when pet 4 sits in
    /// the chosen slot. Other roles get 20, minus 10 with pet 4, which gives 10. Nothing bounds the
    /// result below.
    /// </summary>
    private float getCDTimeByRoleID(int roleID)
    {
        float cdTime = 0;
        if (roleID < 100)
        {
            cdTime = SaveDataManager.GetRoleIDInterval(roleID);

            //白兔子宠物技能
            if (roleID == 3 && SaveDataManager.getPetIDInPos(SaveDataManager.CurrentChoseButton) == 4)
            {
                cdTime -= 10;
            }
        }
        else
        {
            cdTime = 20;

            if (SaveDataManager.getPetIDInPos(SaveDataManager.CurrentChoseButton) == 4)
            {
                cdTime -= 10;
            }
        }

        return cdTime;
    }

    private void PlayGameTip(string logoName)
    {
        NGUITools.SetActive(_gameTip.gameObject, true);

        // For this one logo name the top-left anchor is hidden, and nothing in this method shows
        // it again.
        if (logoName == "boss来袭")
        {
            Transform TopLeft = Helper.FindChildByName(transform, "TopLeftAnchor");
            TopLeft.gameObject.SetActive(false);
        }

        _gameTip.GetComponent<UISprite>().spriteName = logoName;
        _gameTip.GetComponent<UISprite>().MakePixelPerfect();
        // Restarting the coroutine lets a new tip cut off the previous one's animation, fade
        // included.
        StopCoroutine("TipShowEffect");
        // Alpha snaps back to 1 before the restart, so a tip cut off mid-fade appears fully
        // opaque.
        TweenAlpha.Begin(_gameTip, 0, 1);
        StartCoroutine("TipShowEffect");
    }

    /// <summary>
    /// The tip scales to 1.2 over 0.25 s, snaps to 1 and holds for 1.5 s, then grows to 2 while
    /// fading out over 1 s. It then resets to scale 0.5 and alpha 1 and is deactivated, about 2.75
    /// s in all.
    /// </summary>
    IEnumerator TipShowEffect()
    {
        TweenScale.Begin(_gameTip, 0.25f, Vector3.one * 1.2f);
        yield return new WaitForSeconds(0.25f);
        TweenScale.Begin(_gameTip, 0.01f, Vector3.one * 1);
        yield return new WaitForSeconds(1.5f);
        TweenScale.Begin(_gameTip, 1, Vector3.one * 2);
        TweenAlpha.Begin(_gameTip, 1, 0);
        yield return new WaitForSeconds(1);
        TweenScale.Begin(_gameTip, 0, Vector3.one * 0.5f);
        TweenAlpha.Begin(_gameTip, 0, 1);
        NGUITools.SetActive(_gameTip, false);
    }

    public UILabel _fpsLabel;
    public UILabel _tipsLabel;
    public UILabel _addLabel;
    public UISprite _addBianshenName;

    /// <summary>
    /// Public switch checked first by the Transform tap; while false, skill taps are ignored.
    /// </summary>
    public bool _skillBtnEnable = true;

}
