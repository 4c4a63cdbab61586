/*
 * Drives game startup and the top-level state machine, and hosts helpers that spawn actors and
 * spend in-game currency. On a first game Start shows the intro cartoon, whose "Is_Play_Cartoon"
 * event later starts OnStart; otherwise Start runs OnStart at once. OnStart loads config tables
 * and assets while reporting loading progress, checks the signature and seeds save data. It then
 * enters either the touch-guide state or the menu, followed by the daily-login and gift flow. Pay
 * and its two result handlers share static fields that describe the one payment in progress, so a
 * second Pay call before the first resolves replaces them. Update also handles the Escape exit
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using System;

public class GameFlow : FSMOwner<GameFlow> {
	
    public static GameFlow Instance = null;


    /// <summary>
    /// Set by Pay and read later by UpdateCoin and UpdateAfterPrompt, which receive no payment
    /// details of their own.
    /// </summary>
    private static int payType;
    private static bool IsSuccess;
    private static int pPayNum;
    private static bool IsPay;
    private static int fromId;

    public SettlementData OneTurnData = new SettlementData();

    public override void Awake()
    {
        FramesPerSecond.AutoSetQuality();
        Instance = this;
        GlobalEvent.Instance.Subscribe("Is_Play_Cartoon", OnEvent);
        base.Awake();
    }

    void OnEvent(string eventId, object para)
    {
        if (eventId == "Is_Play_Cartoon")
        {
            // Only a true payload starts loading and false is ignored, so on the cartoon path
            // OnStart runs only through this event.
            if ((bool)para)
            {
                // The coroutine is started by its name string, so it must match the method name
                // OnStart exactly.
                StartCoroutine("OnStart");

                Debuger.Log("GameFlow Start...");
            }
        }
    }
    
    public void Start()
    {

        // IsFirstGame 0 shows the cartoon and leaves OnStart to OnEvent.
        if (SaveDataManager.IsFirstGame == 0)
        {
            UIManager.Instance.ShowUI("UI_Cartoon");
        }
        else
        {
            StartCoroutine("OnStart");

            Debuger.Log("GameFlow Start...");
        }
    }

    public void GetLogDate()
    {
        // A null date means no login was ever saved; that case goes to the final else, which
        // stores today's date, restarts tasks and shows the daily-login screen.
        if (SaveDataManager.LastLoginDate != null)
        {
            // The stored value is DateTime.Now.Date turned into text, so days are compared as
            // strings and any difference in that text counts as a new day.
            if (SaveDataManager.LastLoginDate != DateTime.Now.Date.ToString())
            {
                // On a new day the claimed flag is reset, task conditions restart and the
                // daily-login screen opens again.
                SaveDataManager.LastLoginDate = DateTime.Now.Date.ToString();
                SaveDataManager.EverydayLogBtn = "UI_EveryDayLogin_RewardBtn";
                SaveDataManager.IsRecReward = 0;
                
                TaskAssetManager.Instance.RestartCondition();
                TaskAssetManager.Instance.TalkingDataInfo();
                UIManager.Instance.ShowUI("UI_DailyLogIn");
            }
            else
            {
                // Same day but reward not yet claimed (IsRecReward 0): the login screen is shown
                // again without resetting tasks.
                if (SaveDataManager.IsRecReward == 0)
                {
                    SaveDataManager.EverydayLogBtn = "UI_EveryDayLogin_RewardBtn";
                    UIManager.Instance.ShowUI("UI_DailyLogIn");
                }
                else
                {                   
                    // Once the reward is claimed, gift offers follow. With SuperValue status 0
                    // that gift is shown first, and the Fit/Super choice runs inside its callback,
                    // so the second offer appears only after the first is answered; otherwise the
                    // same choice runs at once in the else branch.
                    if (SaveDataManager.Gift_SuperValue_Status == 0)
                    {
                        // Each offer logs up to three analytics events: one when it is shown, one
                        // when the dialog reports back, and one more when its callback receives
                        // true.
                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超值礼包推送次数");
                        UI_Gift.Show("SuperValue", (b) =>
                        {
                            JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超值礼包反馈次数");
                            if (b)
                            {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超值礼包购买次数");
                            }
                            // Fit status 0 with Super status 1 offers Fit, and the reverse offers
                            // Super. When both are 1 nothing is offered; when both are 0 the
                            // random pick below decides.
                            if (SaveDataManager.Gift_Fit_Status == 0 && SaveDataManager.Gift_Super_Status == 1)
                            {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包推送次数");
                                UI_Gift.Show("Fit", (bb) => {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包反馈次数");
                                    if (bb)
                                    {
                                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包购买次数");
                                    }
                                });
                            }
                            else if (SaveDataManager.Gift_Fit_Status == 1 && SaveDataManager.Gift_Super_Status == 0)
                            {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包推送次数");
                                UI_Gift.Show("Super", (bb) => {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包反馈次数");
                                    if (bb)
                                    {
                                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包购买次数");
                                    }
                                });

                            }
                            if (SaveDataManager.Gift_Fit_Status == 0 && SaveDataManager.Gift_Super_Status == 0)
                            {
                                // Range(0, 100) with ints returns 0 to 99, so 0 to 49 pick Fit and
                                // 50 to 99 pick Super, an even split.
                                if (UnityEngine.Random.Range(0, 100) < 50)
                                {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包推送次数");
                                    UI_Gift.Show("Fit", (bb) => {
                                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包反馈次数");
                                        if (bb)
                                        {
                                            JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包购买次数");
                                        }
                                    });
                                }
                                else
                                {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包推送次数");
                                    UI_Gift.Show("Super", (bb) => {
                                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包反馈次数");
                                        if (bb)
                                        {
                                            JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包购买次数");
                                        }
                                    });
                                }
                            }
                        });
                    }
                    else
                    {
                        // Same choice as inside the SuperValue callback, run directly because that
                        // gift's status is not 0.
                        if(SaveDataManager.Gift_Fit_Status == 0 && SaveDataManager.Gift_Super_Status == 1)
                        {
                            JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包推送次数");
                            UI_Gift.Show("Fit", (bb) => {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包反馈次数");
                                if (bb)
                                {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包购买次数");
                                }
                            });
                        }
                        else if (SaveDataManager.Gift_Fit_Status == 1 && SaveDataManager.Gift_Super_Status == 0)
                        {
                            JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包推送次数");
                            UI_Gift.Show("Super", (bb) => {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包反馈次数");
                                if (bb)
                                {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包购买次数");
                                }
                            });

                        }
                        if (SaveDataManager.Gift_Fit_Status == 0 && SaveDataManager.Gift_Super_Status == 0)
                        {
                            if (UnityEngine.Random.Range(0, 100) < 50)
                            {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包推送次数");
                                UI_Gift.Show("Fit", (bb) => {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包反馈次数");
                                    if (bb)
                                    {
                                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "合体礼包购买次数");
                                    }
                                });
                            }
                            else
                            {
                                JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包推送次数");
                                UI_Gift.Show("Super", (bb) => {
                                    JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包反馈次数");
                                    if (bb)
                                    {
                                        JavaCommunication.Instance.OnTDEvent("推送效果", "开始游戏推送", "超级礼包购买次数");
                                    }
                                });
                            }
                        }
                    }
                }
            }
        }
        else
        {
            TaskAssetManager.Instance.RestartCondition();
            TaskAssetManager.Instance.TalkingDataInfo();
            SaveDataManager.LastLoginDate = DateTime.Now.Date.ToString();
            UIManager.Instance.ShowUI("UI_DailyLogIn");
        }
    }

    IEnumerator OnStart()
    {
        // The one-second wait comes before the loading screen appears.
        yield return new WaitForSeconds(1.0f);

        UIManager.Instance.ShowUI("UI_LoadingStart");

        RuntimeGlobalValue.GlbDirLit = GameObject.Find("_MainLight");

        // Set before any GetData call, so every table below is read through LoadFileFunc and
        // AssetLoader.
        DataFileManager.Instance.LoadFileFunc = LoadFileFunc;

        // Yielding one frame lets the loading screen show before the table reads begin.
        yield return null;

        // The return values are not kept here; these calls only request each table during loading.
        DataFileManager.Instance.GetData<SceneData>("SceneList");

        DataFileManager.Instance.GetData<InteractConfig>("InteractConfig");

        DataFileManager.Instance.GetData<SoundData>("SoundList");

        DataFileManager.Instance.GetData<RoleData>("Role");

        DataFileManager.Instance.GetData<TaskData>("TaskList");

        DataFileManager.Instance.GetData<AchieveData>("AchieveList");

        DataFileManager.Instance.GetData<MountData>("MountList");

        DataFileManager.Instance.GetData<ItemsData>("ItemsData");

        DataFileManager.Instance.GetData<PetData>("Pet");


        DataFileManager.Instance.GetData<RewardData>("RewardList");

        DataFileManager.Instance.GetData<MountData>("MountList");

        // Progress is reported at fixed steps of 0.3, 0.5, 0.7, 0.9 and 1.0, not in proportion to
        // the work done.
        UIManager.UIEventNotify(UIEventType.UIProgress, 0.3f);

        Debuger.Log("datafile ok...");

        UIManager.UIEventNotify(UIEventType.UIProgress,  0.5f);

        // The preloads run one after another, because each yield waits for the previous coroutine
        // to finish.
        yield return StartCoroutine( AudioAssetManager.Instance.PreLoadAsset() );

        UIManager.UIEventNotify(UIEventType.UIProgress, 0.7f);
        
        yield return StartCoroutine(InteractAssetManager.Instance.PreLoadAsset());

        UIManager.UIEventNotify(UIEventType.UIProgress,0.9f);
		
		yield return StartCoroutine(EffectAssetManager.Instance.PreLoadAsset());

        // Enables every Behaviour on this GameObject, this one included, once the assets are
        // ready.
        Behaviour[] coms = gameObject.GetComponents<Behaviour>();

        foreach (Behaviour com in coms)
            com.enabled = true;

        yield return null;
        UIManager.UIEventNotify(UIEventType.UIProgress, 1.0f);

        // Waits frame by frame until the loading screen has closed before the SDK is initialised.
        while (UIManager.Instance.IsShowing("UI_LoadingStart"))
            yield return null;

        //Initialization SDK
        JavaCommunication.Instance.InitSDK();
        // Continues when SignatureVerify is 0 or the check passes; otherwise only a log entry is
        // written and the coroutine ends with no state set.
        if (JavaCommunication.SignatureVerify == 0 || SignatureVerify.IsCorrect())
        {
            // One-time seeding on the very first entry: guide progress 1 and role 1 at level 1.
            if (SaveDataManager.FirstEnterGame == 0)
            {
                SaveDataManager.FirstEnterGame = 1;
                SaveDataManager.GuideProgress = 1;
                SaveDataManager.setRoleLevel(1,1);
            }

            if(SaveDataManager.PetLevelInit == 0)
            {
                // Pets 1 to 4 get level 0 once, guarded by PetLevelInit.
                for (int i = 1; i <= 4; i++)
                {
                    SaveDataManager.setPetLevel(i, 0);
                }
                SaveDataManager.PetLevelInit = 1;
            }

            //根据指引状态重置主角ID和等级
            if (SaveDataManager.FingerGuide_Task == 222)
            {
                // A FingerGuide_Task value of 222 sets role 101 to level 0 and makes role 1
                // current; the flag is set to 0 right after in every case.
                SaveDataManager.setRoleLevel(101,0);
                SaveDataManager.CurrentRoleID = 1;
            }
           
            SaveDataManager.FingerGuide_Task = 0;

            // Guide_TouchFinish 0 means the touch guide has not run yet, so it is marked 1 and the
            // G_Start state takes over; any other value is replaced with -1 before the normal menu
            // flow.
            if (SaveDataManager.Guide_TouchFinish == 0)
            {
                SaveDataManager.Guide_TouchFinish = 1;
                SetState(StateID.G_Start);
            }
            else
            {
                //根据存档进入不同指引
                SaveDataManager.Guide_TouchFinish = -1;
                // GetLogDate may open the daily-login screen and gift offers alongside the menu
                // shown next.
                GetLogDate();
                UIManager.Instance.ShowUI("UI_Menu");
                TaskAssetManager.Instance.TakeMainTask();
                TaskAssetManager.Instance.TakeDailyTask();
                GameFlow.Instance.SetState(StateID.G_WaitState);
            }
        }
        else
        {
            Debuger.Log("!!! Illegal Signature !!!");
            yield return null;
        }
    }

    /// <summary>
    /// Any exception from AssetLoader becomes an empty string plus a log entry, so a missing config
    /// file yields empty text instead of stopping OnStart.
    /// </summary>
    string LoadFileFunc(string name)
    {
        try
        {
            return AssetLoader.Instance.LoadFile(name);
        }
        catch
        {
            Debuger.Log("Not Find ConfigFile="+name);
            return string.Empty;
        }
    }

	//***************************************
	//	OTHTER:Pawn
	//***************************************
	public GameObject LocalPlayerObj
	{
		get; private set;
	}

	/// <summary>
	/// Reset to 0 each time a local player is created.
	/// </summary>
	public int LocalPlayerStatus
	{
		get; set;
	}

    public GameObject CreateLocalPlayer(string name)
    {
        GameObject go = PlayerAssetManager.CreatePlayer(name, 9);

        DontDestroyOnLoad(go);

        go.AddComponent<PlayerAnimationController>();
        go.AddComponent<Pawn>();
        go.AddComponent<PathFinding>();

        // The behaviour component is added by a type name built from the current role, so role 3
        // adds "P3_Behaviour".
        go.AddComponent(string.Format("P{0}_Behaviour", SaveDataManager.CurrentRoleID));

        go.AddComponent<ScenceInteractPlayerReceive>();

        Debuger.Log("进游戏时为对象添加组件");

        // Replaces the LocalPlayerObj reference with the new object.
        LocalPlayerObj = go;
        LocalPlayerStatus = 0;

        return go;
    }

    /// <summary>
    /// Same setup as CreateLocalPlayer, except that the model name comes from the role table and
    /// the behaviour name from roleID instead of CurrentRoleID.
    /// </summary>
    public GameObject CreateLocalPlayerByRoleID(int roleID)
    {
        string name = RoleAssetmanager.Instance.GetRoleData(roleID);
        GameObject go = PlayerAssetManager.CreatePlayer(name, 9);
        DontDestroyOnLoad(go);
        go.AddComponent<PlayerAnimationController>();
        go.AddComponent<Pawn>();
        go.AddComponent<PathFinding>();
        go.AddComponent(string.Format("P{0}_Behaviour", roleID));
        go.AddComponent<ScenceInteractPlayerReceive>();

        Debuger.Log("进游戏时为对象添加组件");

        LocalPlayerObj = go;
        LocalPlayerStatus = 0;

        return go;
    }

    public GameObject CreatePet(string name)
    {
        GameObject go = PetAssetManager.CreatPet(name, 13);

        DontDestroyOnLoad(go);

        go.AddComponent<PetBehaviour>();

        return go;
    }

    public GameObject CreatePetByID(int petID)
    {
        List<PetData> _PetData = DataFileManager.Instance.GetData<PetData>("Pet");
        if (_PetData != null && _PetData.Count > 0)
        {
            // petID is 1-based, so petID 1 reads the first row; an ID above the row count throws
            // ArgumentOutOfRangeException.
            PetData _pd = _PetData[petID - 1];

            GameObject go = PetAssetManager.CreatPet(_pd.Model, 13);

            DontDestroyOnLoad(go);

            go.AddComponent<PetBehaviour>();

            int petLevel = SaveDataManager.getPetLevel(_pd.ID);
            // Only SkillType is copied from the table row. The method returns null when the Pet
            // table is null or empty.
            go.GetComponent<PetBehaviour>().SkillType = _pd.SkillType;
            return go;
        }
        return null;
    }

    public GameObject CreateMountByID(int mountID,Transform parent=null)
    {
        GameObject go = MountAssetManager.CreateMount(MountAssetManager.Instance.GetMountModel(mountID), 9);
        // The mount is parented, then reset to the local origin with no rotation and half scale.
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        go.AddComponent<MountBehaviour>();
        // GetMountSkill must return at least two entries: index 0 becomes SkillOne and index 1
        // becomes SkillTwo.
        go.GetComponent<MountBehaviour>().SkillOne = MountAssetManager.Instance.GetMountSkill(mountID)[0];
        go.GetComponent<MountBehaviour>().SkillTwo = MountAssetManager.Instance.GetMountSkill(mountID)[1];

        DontDestroyOnLoad(go);
        
        return go;
    }

    public GameObject CreateBoss(int id=0,Transform parent=null)
    {
        // Always instantiates the prefab mount_02_feilong from Prefabs/Pets/, places it at the
        // parent's local origin and sets layer 9 on the whole hierarchy.
        GameObject go = GameObject.Instantiate(AssetLoader.Instance.LoadAsset("mount_02_feilong","Prefabs/Pets/"))as GameObject;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<BossBehaviour>();
        UIManager.SetLayerRecursively(go, 9);
        return go;
    }
    /// <summary>
    /// PayType 1 spends coins, 2 diamonds and 3 pet chips, and any other type returns false. With
    /// enough balance the amount is deducted at once and true is returned; for example, 500 coins
    /// paying 300 leaves 200. With too few coins or diamonds a purchase prompt opens, Pay returns
    /// false straight away and the outcome arrives later through UpdateAfterPrompt. Too few chips
    /// only shows a tip.
    /// </summary>
    public static bool Pay(int PayType, int PayNum, int Fid)
    {
        // Stored for the result handlers, which read these values after the prompt closes.
        payType= PayType;
        pPayNum = PayNum;
        IsSuccess = false;
        IsPay = false;
        fromId = Fid;
        if (PayType==1)
        {
            if (SaveDataManager.CoinCount >= PayNum)
            {
                SaveDataManager.CoinCount -= PayNum;
                IsSuccess = true;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                UIManager.Instance.CloseUI("UI_TipFrame");
            }
            else
            {
                UI_BuyPrompt.Show("Coin",(bool bb) =>
                {
                    if (bb)
                    {
                        UpdateAfterPrompt(0);
                        UIManager.Instance.CloseUI("UI_TipFrame");
                    }
                    else
                    {
                        UpdateAfterPrompt(1);
                    }
                });
            }
        }
        else if (PayType == 2)
        {
            if (SaveDataManager.DiamondCount >= PayNum)
            {
                SaveDataManager.DiamondCount -= PayNum;
                IsSuccess = true;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                UIManager.Instance.CloseUI("UI_TipFrame");
            }
            else
            {
                UI_BuyPrompt.Show("Diamond", (bool bb) =>
                {
                    if (bb)
                    {
                        UpdateAfterPrompt(0);
                        UIManager.Instance.CloseUI("UI_TipFrame");
                    }
                    else
                    {
                        UpdateAfterPrompt(1);
                    }
                });
            }
        }
        else if(PayType == 3)
        {
            if (SaveDataManager.CollectPetchip >= PayNum)
            {
                SaveDataManager.CollectPetchip -= PayNum;
                IsSuccess = true;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
            }
            else
            {
                UI_TipFrame.ShowTip("温馨提示", "您的碎片不足,努力收集吧", null);
            }
        }

        return IsSuccess;
    }

    /// <summary>
    /// A result of 0 is success. It adds the pack amount minus the pending price in one step, so a
    /// 300-coin purchase adds 119700, and it raises Recharge by 29. fromId 0 notifies UnlockRole, 1
    /// notifies UnlockPet and anything else notifies BuyResult. Any other result shows a failure
    /// tip, and IsPay becomes true either way.
    /// </summary>
    public static void UpdateCoin(int result)
    {
        if (result == 0)
        {
            if (payType == 1)
            {
                SaveDataManager.CoinCount += 120000 - pPayNum;
            }
            else if(payType == 2)
            {
                SaveDataManager.DiamondCount += 580 - pPayNum;
            }
            SaveDataManager.Recharge += 29;
            IsSuccess = true;
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
            if (fromId == 0)
            {
                UIManager.UIEventNotify(UIEventType.UnlockRole, true);
            }else if (fromId == 1)
            {
                UIManager.UIEventNotify(UIEventType.UnlockPet, true);
            }else
            {
                UIManager.UIEventNotify(UIEventType.BuyResult, true);
            }
            
        }
        else
        {
            UI_TipFrame_Alone.ShowTip("充值提示", "充值失败,请重新尝试 !", null);
        }
        IsPay = true;
    }

    /// <summary>
    /// On result 0 the pending price is deducted here, because Pay skipped the deduction when the
    /// balance was short; the same fromId notifications as in UpdateCoin follow. A non-zero result
    /// changes only IsPay.
    /// </summary>
    public static void UpdateAfterPrompt(int result)
    {
        if (result == 0)
        {
            if (payType == 1)
            {
                SaveDataManager.CoinCount -= pPayNum;
            }
            else if (payType == 2)
            {
                SaveDataManager.DiamondCount -= pPayNum;
            }
            IsSuccess = true;
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
            if (fromId == 0)
            {
                UIManager.UIEventNotify(UIEventType.UnlockRole, true);
            }
            else if (fromId == 1)
            {
                UIManager.UIEventNotify(UIEventType.UnlockPet, true);
            }
            else
            {
                UIManager.UIEventNotify(UIEventType.BuyResult, true);
            }
        }
        else
        {
            
        }
        IsPay = true;
    }
    //***************************************

    //***************************************
    //	OTHTER:FSM
    //***************************************
    protected override void SetUpFSM()
    {
        // Registers ten states; the SetState calls in OnStart for G_Start and G_WaitState depend
        // on those states being added here.
        base.SetUpFSM();

        _FSM.AddState(new G_StartState(StateID.G_Start));
        _FSM.AddState(new G_RunReadyState(StateID.G_RunReady));
        _FSM.AddState(new G_RunEndState(StateID.G_RunEnd));
        _FSM.AddState(new G_EndlessMode(StateID.G_Endless));
        _FSM.AddState(new G_LevelMode(StateID.G_Level));
        _FSM.AddState(new G_TravelMode(StateID.G_Travel));
        _FSM.AddState(new G_RewardMode(StateID.G_Reward));
        _FSM.AddState(new G_WaitState(StateID.G_WaitState));
        _FSM.AddState(new G_GuideMode(StateID.G_GuideState));
        _FSM.AddState(new G_BossMode(StateID.G_BossState));
    }
	//***************************************


    public override void Update()
    {
        // base.Update runs every frame before the Escape check.
        base.Update();

        //按下esc 退出游戏
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // OperatorId 4 hands the exit decision to the SDK, which quits only when its callback
            // returns "1". Every other operator gets an in-game confirmation that quits on yes and
            // closes the tip on no. Both quit paths end the analytics session first.
            switch (JavaCommunication.OperatorId)
            {
                case 4:
                    JavaCommunication.Instance.Exit((string result) =>
                    {
                        if (result == "1")
                        {
                            TalkingDataGA.OnEnd();
                            Application.Quit();
                        }
                        else
                        {
                            return;
                        }
                    });
                    break;
                default:
                    UI_TipFrame.ShowTip("提  示", "是否退出游戏?", (b) =>
                    {
                        if (b)
                        {
                            TalkingDataGA.OnEnd();
                            Application.Quit();
                        }
                        else
                        {
                            UIManager.Instance.CloseUI("UI_TipFrame");
                        }
                    });
                    break;
            }
            
        }
    }
}
