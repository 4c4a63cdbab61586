/*
 * Drives the screen that merges two roles into role 101. OnShow resets the flags and calls
 * initRoleFit, which reads role 101's level. At level zero it first plays a merge preview, then
 * shows the Play and Fit buttons and schedules a gift prompt; at a higher level it shows only the
 * Use button. Fit requires role 1 at its level cap and role 2 owned and capped, and otherwise
 * opens a gift. Otherwise it records level 1 for role 101 and runs playFit. Two chained coroutines
 * wait 7.5 seconds in total and then call initRoleFit again.
 */
using GameCommon;
using UnityEngine;
using System.Collections;

public class UI_SelFit : UIBase
{

    private GameObject Role;
    private GameObject player;
    public UISprite RoleName;
    public GameObject[] roleshow;

    public UISlider[] rolepro;

    private Animation _animation;

    public GameObject btn_LeveUp;
    public UILabel lab_Level;
    public UILabel lab_Pros1;
    public UILabel lab_Pros2;

    public UISprite spr_Use;
    public UISprite spr_Play;
    public UISprite spr_Fit;
    public UISprite spr_Fit_Fee;

	public UISlider CurrentScoreSlider;
	public UISlider CurrentCoinSlider;

    /// <summary>
    /// Set to 1 once a merge has finished during this showing, so the next Fit call removes the
    /// merged model and redraws instead of merging again.
    /// </summary>
    private int FitFlag = 0;
    
    /// <summary>
    /// Set to 1 by playFit while a preview or merge animation runs, so the Play button and Fit
    /// cannot start another.
    /// </summary>
    private int FitProcessFlag = 0;
    /// <summary>
    /// 0 means no animation yet, 1 means the automatic preview has played, and 2 means a real merge
    /// from Fit is running.
    /// </summary>
    private int FitPlayFlag = 0;
    /// <summary>
    /// Limits the entry gift prompt to once per showing, because OnShow resets it to 0.
    /// </summary>
    private int FitEnterPlay = 0;

    /// <summary>
    /// Static and set to 1 each time a gift prompt opens here. It is reset to 0 on each showing.
    /// </summary>
    public static int PayFlag = 0;

	public static int IsUserClothers = 0;
	private int Linshi = 1;

    protected override void Init()
    {
        base.Init();

        UIManager.RegisterUIEventHander(UIEventType.FitBuyFirstTime, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.BBTUpLevel, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ZZGUpLevel, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ZZGBuy, OnEvent);
    }

    /// <summary>
    /// A first-time Fit purchase and a role 2 upgrade both retry Fit at once. Buying role 2 only
    /// places it in fit slot 2, so the player must press Fit again.
    /// </summary>
    private void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.FitBuyFirstTime)
        {
            Fit();
        }
        else if (eventType == UIEventType.BBTUpLevel)
        {
            
        }
        else if (eventType == UIEventType.ZZGUpLevel)
        {
           Fit();
        }
        else if (eventType == UIEventType.ZZGBuy)
        {
            UI_Menu_PreShow.Instance.RoleFit(2, 2);
        }
    }

    public void RoleProShow(int id, int level)
    {

    }

    /// <summary>
    /// Return and Use do the same teardown and switch to UI_Menu. Use differs only in first making
    /// role 101 the current role.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
		AudioController.Instance.Play(SoundID.Btn);
		Linshi = 0;
        if (clickedObj.name == "UI_SelRole_Fit")
        {

            GlobalEvent.NotifySpecial(TaskData.eTaskConditionType.UseFit, 1);

            JavaCommunication.Instance.OnTDEvent("合体礼包接受度", "点合体推送", "推送数");

            Fit();
        }
        else if (clickedObj.name == "UI_SelRole_Return")
        {
			UIManager.UIEventNotify(UIEventType.AudioRolePauseBtn,1);
			// Removes every object tagged Effect that is left in the scene, so the merge particles
			// do not carry over to the menu.
			GameObject[] gameObjs = GameObject.FindGameObjectsWithTag("Effect");
			if(gameObjs.Length>0)
			{
				for(int i=0;i<gameObjs.Length;i++)
				{
					Destroy(gameObjs[i]);
				}
			}
			UI_Menu_Preview.isScale = true;
            Hide();
			UI_Menu_PreShow.Instance.DesCurrentFit ();
			UI_Menu_PreShow.Instance.DesCurrentRoleFitObject();
			SaveDataManager.RoleClothers = 0;
            UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurrentRoleID);
            Debuger.Log("Return UI_Menu");
            DataFileManager.Instance.GetData<RoleData>("Role");
            UIManager.Instance.CloseUI("UI_SelFit");
            UIManager.Instance.ShowUI("UI_Menu");
        }
		else if (clickedObj.name == "UI_SelRole_BtnLevel") {

		} else if (clickedObj.name == "UI_SelRole_Use") {
			UIManager.UIEventNotify(UIEventType.AudioRolePauseBtn,1);
			SaveDataManager.CurrentRoleID = 101;
			UI_Menu_Preview.isScale = true;
			Hide();
			UI_Menu_PreShow.Instance.DesCurrentFit ();
			UI_Menu_PreShow.Instance.DesCurrentRoleFitObject();
			SaveDataManager.RoleClothers = 0;
			UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurrentRoleID);
			Debuger.Log("Return UI_Menu");
			DataFileManager.Instance.GetData<RoleData>("Role");
			UIManager.Instance.CloseUI("UI_SelFit");
			UIManager.Instance.ShowUI("UI_Menu");
		} else if (clickedObj.name == "UI_SelRole_Play") {
            // Replays the preview. initRoleFit resets FitProcessFlag at level zero, and
            // FitPlayFlag is 0 after the buttons were shown, so playFit runs again.
            if (FitProcessFlag == 0) {
                FitProcessFlag = 1;
                initRoleFit();
            }
		}
    }

    /// <summary>
    /// This coroutine and OnFitStartNext are started by name, so renaming either method stops the
    /// chain without a compile error.
    /// </summary>
    IEnumerator OnFitStart()
    {
        yield return new WaitForSeconds(5);
        UI_Menu_PreShow.Instance.DesCurrentFit();

        StartCoroutine("OnFitStartNext");
    }

    IEnumerator OnFitStartNext()
    {
        yield return new WaitForSeconds(2.5f);

        // FitPlayFlag is 2 only when Fit() started the merge after all ownership checks passed.
        // Only then is the combined result kept and the merged model shown. Any other value means
        // the automatic preview played, so FitProcessFlag stays 1 and initRoleFit shows the buttons
        // instead.
        if (FitPlayFlag == 2)
        {

            UI_Menu_PreShow.Instance.RoleTransformFit(0);
            FitFlag = 1;
            FitProcessFlag = 0;
            FitPlayFlag = 0;
           // Writes role 101's level again, although Fit already did, so initRoleFit below takes
           // its Use button branch.
           SaveDataManager.setRoleLevel(101, 1);
            SaveDataManager.Gift_Fit_Status = 1;
		
        }
        else
        {
            // When role 101 is still at level zero, initRoleFit clears this flag again before it
            // shows the buttons.
            FitProcessFlag = 1;
        }

        initRoleFit();
    }

    /// <summary>
    /// Checks run in order, and only the first failing one opens a gift. For example, with role 1
    /// at level 3 and a cap of 5, the BBTUpLevel gift opens and role 2 is not checked.
    /// </summary>
    public void Fit()
    {
		bool canFit = true;
		if (SaveDataManager.getRoleLevel(1) < RoleAssetmanager.Instance.GetLevelUpper (1)) {
			PayFlag = 1;
			        JavaCommunication.Instance.OnTDEvent("合体礼包接受度", "拥有合体机器人", "合体弹出满级兔购买");
			UI_Gift.Show ("BBTUpLevel");
			canFit = false;
		} else if (SaveDataManager.getRoleLevel (2) <= 0) {
			PayFlag = 1;
			UI_Gift.Show ("ZZGBuy");
			canFit = false;
		} else if (SaveDataManager.getRoleLevel (2) < RoleAssetmanager.Instance.GetLevelUpper (2)) {
			PayFlag = 1;
			UI_Gift.Show ("ZZGUpLevel");
			canFit = false;
		}
		if (canFit == true) {
			// FitProcessFlag blocks a second merge while the animation coroutines are still running.
			if (FitFlag == 0 && FitProcessFlag == 0) {
				SaveDataManager.setRoleLevel (101, 1);
				SaveDataManager.Gift_Fit_Status = 1;
				FitProcessFlag = 1;
				FitPlayFlag = 2;
				playFit ();
			} else if (FitProcessFlag == 0) {
				// Reached when FitFlag is 1 after a finished merge. initRoleFit then sees level 1
				// and shows the Use button.
				UI_Menu_PreShow.Instance.DesCurrentRoleFitObject ();

				initRoleFit ();

				FitFlag = 0;
			}
		}
    }

    protected override void OnShow()
    {
        base.OnShow();

        FitFlag = 0;
        FitProcessFlag = 0;
        FitPlayFlag = 0;
        FitEnterPlay = 0;
        PayFlag = 0;



        UI_Menu_PreShow.Instance.DesCurrentPet();
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
		UIManager.UIEventNotify(UIEventType.AudioRolePauseBtn,0);

		Debuger.Log(SaveDataManager.CurrentRoleID);


        // Requires roleshow to hold at least one entry, and checks its first toggle each time the
        // screen opens.
        roleshow[0].GetComponent<UIToggle>().isChecked = true;

        UI_Menu_PreShow.Instance.DesCurrentRole();

        initRoleFit();

		Linshi = SaveDataManager.CurrentRoleID;
    }

    protected override void OnHide()
    {
		UIManager.UIEventNotify(UIEventType.AudioRolePauseBtn,1);
		GameObject[] gameObjs = GameObject.FindGameObjectsWithTag("Effect");
		if(gameObjs.Length>0)
		{
			for(int i=0;i<gameObjs.Length;i++)
			{
				Destroy(gameObjs[i]);
			}
		}
        UI_Menu_Preview.isScale = true;
        UI_Menu_PreShow.Instance.DesCurrentFit();
        UI_Menu_PreShow.Instance.DesCurrentRoleFitObject();
        base.OnHide();
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
    }

    /// <summary>
    /// Called on show, after each animation and from Fit and the Play button. Each call updates the
    /// level label and chooses which buttons and models appear.
    /// </summary>
    private void initRoleFit()
    {

        int level = SaveDataManager.getRoleLevel(101);
        lab_Level.text = level.ToString();

      

        if (level <= 0)
        {
            FitFlag = 0;

            FitProcessFlag = 0;

            UI_Menu_PreShow.Instance.RoleFit(1, 1);
            UI_Menu_PreShow.Instance.RoleFit(2, 2);
            UI_Menu_PreShow.Instance.RoleTransformFit(0);

            // Without role 2 owned, the preview scaling is turned off and role 1 is also swapped
            // into its fit pose.
            if (SaveDataManager.getRoleLevel(2) < 1)
            {
                UI_Menu_Preview.isScale = false;
                UI_Menu_PreShow.Instance.RoleFitChange(1);
            }

            UI_Menu_PreShow.Instance.RoleFitChange(2);

            // On the first pass the preview plays and every button stays hidden. The pass after
            // the animation toggles FitPlayFlag back to 0 and reveals Play and Fit.
            if (FitPlayFlag == 0)
            {
                FitPlayFlag = 1;

                playFit();

                spr_Use.gameObject.SetActive(false);
                spr_Play.gameObject.SetActive(false);
                spr_Fit.gameObject.SetActive(false);
                spr_Fit_Fee.gameObject.SetActive(false);
            }  
            else
            {
                FitPlayFlag = 0;

                spr_Use.gameObject.SetActive(false);
                spr_Play.gameObject.SetActive(true);
                spr_Fit.gameObject.SetActive(true);
                spr_Fit_Fee.gameObject.SetActive(true);

                if (FitEnterPlay == 0)
                {
                    FitEnterPlay = 1;
                    StartCoroutine("OnFitFirstPush");
                }
            }
        }
        else
        {
            UI_Menu_PreShow.Instance.RoleTransformFit(0);

            spr_Use.gameObject.SetActive(true);
            spr_Play.gameObject.SetActive(false);
            spr_Fit.gameObject.SetActive(false);
            spr_Fit_Fee.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits 0.6 seconds after the buttons appear, logs the push, and opens the Fit gift. Its
    /// callback logs feedback whatever the player answered.
    /// </summary>
    IEnumerator OnFitFirstPush()
    {
        yield return new WaitForSeconds(0.6f);

        JavaCommunication.Instance.OnTDEvent("合体礼包接受度", "进合体页面推送", "推送数");


        PayFlag = 1;
        UI_Gift.Show("Fit", (b) =>
        {
            JavaCommunication.Instance.OnTDEvent("合体礼包接受度", "进合体页面推送", "推送反馈");
        });
        
    }

    private void DefaultSelRole()
    {

    }

    private void playFit()
    {
        FitProcessFlag = 1;

        UI_Menu_Preview.isScale = true;
		AudioController.Instance.Play(SoundID.Role_Change,101);

        UI_Menu_PreShow.Instance.RoleFitMove();

        StartCoroutine("OnFitStart");
    }

    private void showUIRoleGift(int roleGiftID)
    {
        // Accepting with at least 300 diamonds spends them, so 350 leaves 50, and grants role 2.
        // With fewer, purchase item 7 is requested and UpdateCoin handles the result.
        UI_RoleGift.Show(roleGiftID, (b) =>
        {
            if (b)
            {
                if (SaveDataManager.DiamondCount >= 300)
                {

                    SaveDataManager.DiamondCount -= 300;
                    UIManager.Instance.CloseUI("UI_RoleGift");
                    buyRoleGiftSuccess(2);
                }
                else
                {
                    JavaCommunication.Instance.Purchase(7, UpdateCoin);
                }

            }
            else
            {
                UIManager.Instance.CloseUI("UI_RoleGift");
            }

        });
    }

    /// <summary>
    /// ID 2 also places role 2 in fit slot 2. Both known IDs make the bought role current, and any
    /// other ID only closes the gift UI.
    /// </summary>
    private void buyRoleGiftSuccess(int roleGiftID)
    {
        if (roleGiftID == 2)
        {
            SaveDataManager.setRoleLevel(2, 1);
			UI_Menu_PreShow.Instance.RoleFit (2, 2);
            SaveDataManager.CurrentRoleID = 2;
        }
        else if (roleGiftID == 3)
        {
            SaveDataManager.setRoleLevel(3, 1);
            SaveDataManager.CurrentRoleID = 3;
        }

        UIManager.Instance.CloseUI("UI_RoleGift");
    }

    public void UpdateCoin(int result)
    {
        // A result of 0 means success: it adds 280 diamonds and 29 to Recharge, then grants role 2
        // without deducting diamonds. For example, 100 diamonds become 380.
        if (result == 0)
        {
           

            SaveDataManager.DiamondCount += 280;
            SaveDataManager.Recharge += 29;

            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);

            buyRoleGiftSuccess(2);
        }
        else
            UI_TipFrame_Alone.ShowTip("充值提示", "充值失败，请重新尝试 !", null);
    }
}
