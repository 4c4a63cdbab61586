/*
 * Exercises the role-merge screen opened from the menu: the preview that plays on opening, the
 * gift offered for the first unmet condition, bought level-ups and the merge itself. The Fit and
 * GiftShown properties look up the screen and the gift title fresh on each use, because UI objects
 * are created and destroyed as screens change. Most tests first wait out the preview and close the
 * gift it pushes.
 */
using UnityEngine;
using Xunit;

public class FitTests : GameTest
{
    private UI_SelFit Fit
    {
        get { return Object.FindObjectOfType<UI_SelFit>(); }
    }

    private string GiftShown
    {
        // Returns null when no gift is showing, so a test can assert that none was offered.
        get { return UIManager.Instance.IsShowing("UI_Gift") ? Object.FindObjectOfType<UI_Gift>().titleLabel.text : null; }
    }

    private void OpenFit()
    {
        StartBehindCheck();
        Assert.True(EngineHost.Click("UI_Menu_Fit"));
        Run(0.1f);
        Assert.True(UIManager.Instance.IsShowing("UI_SelFit"));
    }

    private void SetLevels(int role1, int role2)
    {
        SaveDataManager.setRoleLevel(1, role1);
        SaveDataManager.setRoleLevel(2, role2);
    }

    [Fact]
    public void PreviewPlaysThenOffersPlayAndFitAndPushesTheGiftOnce()
    {
        OpenFit();
        Assert.False(Fit.spr_Play.gameObject.activeSelf);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Effect"));
        // The preview runs for about 7.7 seconds with effect objects present. The play and merge
        // buttons appear when it ends, and the Fit gift follows about 0.6 seconds later.
        Run(7.7f);
        Assert.True(Fit.spr_Play.gameObject.activeSelf);
        Assert.True(Fit.spr_Fit.gameObject.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
        Run(0.6f);
        Assert.Equal("Fit", GiftShown);
        EngineHost.Click("UI_Gift_Close");

        EngineHost.Click("UI_SelRole_Play");
        Run(0.1f);
        Assert.False(Fit.spr_Play.gameObject.activeSelf);
        // A replay hides the play button again, and no gift follows when it ends: the Fit gift is
        // pushed only the first time.
        Run(8.5f);
        Assert.True(Fit.spr_Play.gameObject.activeSelf);
        Assert.Null(GiftShown);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void FitOffersTheGiftOfTheFirstMissingCondition()
    {
        OpenFit();
        Run(8.5f);
        EngineHost.Click("UI_Gift_Close");

        EngineHost.Click("UI_SelRole_Fit");
        // The conditions are checked in order: role 1 below its cap, role 2 not owned, role 2
        // below its cap. Levels 0/0 give BBTUpLevel, 10/0 give ZZGBuy and 10/3 give ZZGUpLevel,
        // while role 101 stays at level 0 throughout.
        Assert.Equal("BBTUpLevel", GiftShown);
        EngineHost.Click("UI_Gift_Close");

        SetLevels(10, 0);
        EngineHost.Click("UI_SelRole_Fit");
        Assert.Equal("ZZGBuy", GiftShown);
        EngineHost.Click("UI_Gift_Close");

        SetLevels(10, 3);
        EngineHost.Click("UI_SelRole_Fit");
        Assert.Equal("ZZGUpLevel", GiftShown);
        EngineHost.Click("UI_Gift_Close");
        Assert.Equal(0, SaveDataManager.getRoleLevel(101));
    }

    [Fact]
    public void BoughtLevelUpOffersBringTheRolesToTheirCaps()
    {
        OpenFit();
        Run(8.5f);
        EngineHost.Click("UI_Gift_Close");
        SetLevels(1, 1);
        EngineHost.Click("UI_SelRole_Fit");
        // A purchase result of 0 counts as success, and the bought offer raises the role to level
        // 10.
        JavaCommunication.SetNextPurchaseResult(0);
        EngineHost.Click("UI_Gift_Buy");
        Assert.Equal(10, SaveDataManager.getRoleLevel(1));

        EngineHost.Click("UI_SelRole_Fit");
        Assert.Equal("ZZGUpLevel", GiftShown);
        JavaCommunication.SetNextPurchaseResult(0);
        EngineHost.Click("UI_Gift_Buy");
        Assert.Equal(10, SaveDataManager.getRoleLevel(2));
        Assert.Null(GiftShown);
    }

    [Fact]
    public void MergeGivesRole101ThatUseSelects()
    {
        OpenFit();
        Run(8.5f);
        EngineHost.Click("UI_Gift_Close");
        SetLevels(10, 10);

        EngineHost.Click("UI_SelRole_Fit");
        Run(0.1f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Effect"));
        // With both roles at 10, the merge plays its own effects, then grants role 101 at level 1
        // and sets the Fit gift status.
        Run(7.6f);
        Assert.Equal(1, SaveDataManager.getRoleLevel(101));
        Assert.Equal(1, SaveDataManager.Gift_Fit_Status);
        Assert.True(Fit.spr_Use.gameObject.activeSelf);

        EngineHost.Click("UI_SelRole_Use");
        Run(0.1f);
        Assert.Equal(101, SaveDataManager.CurrentRoleID);
        Assert.False(UIManager.Instance.IsShowing("UI_SelFit"));
        Assert.True(UIManager.Instance.IsShowing("UI_Menu"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
    }

    [Fact]
    public void ReturnClearsThePreviewsMidMerge()
    {
        OpenFit();
        Run(1f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Effect"));
        // Leaving mid-preview must remove the effects and keep role 1 selected.
        EngineHost.Click("UI_SelRole_Return");
        Run(0.1f);
        Assert.False(UIManager.Instance.IsShowing("UI_SelFit"));
        Assert.True(UIManager.Instance.IsShowing("UI_Menu"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
        Assert.Equal(1, SaveDataManager.CurrentRoleID);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
