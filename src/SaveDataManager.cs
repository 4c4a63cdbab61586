/*
 * Typed properties over PlayerPrefs. Each getter reads, and each setter writes, one key named
 * after the property, so a read always sees the latest write. Per-role and per-pet values use keys
 * with the id appended. GetRoleIDInterval reads the Role table from DataFileManager instead.
 */
using GameCommon;
using UnityEngine;

public static class SaveDataManager
{
    /// <summary>
    /// A missing key reads as def, which is 0 unless given. Neither helper calls PlayerPrefs.Save.
    /// </summary>
    private static int Get(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }

    private static void Set(string key, int value) { PlayerPrefs.SetInt(key, value); }

    /// <summary>
    /// An increment such as CoinCount += 5 is a read followed by a write, so 120 becomes 125 under
    /// the same key.
    /// </summary>
    public static int IsFirstGame { get { return Get("IsFirstGame"); } set { Set("IsFirstGame", value); } }
    public static int FirstEnterGame { get { return Get("FirstEnterGame"); } set { Set("FirstEnterGame", value); } }
    public static int Guide_TouchFinish { get { return Get("Guide_TouchFinish"); } set { Set("Guide_TouchFinish", value); } }
    public static int GuideProgress { get { return Get("GuideProgress"); } set { Set("GuideProgress", value); } }
    public static int FingerGuide_Task { get { return Get("FingerGuide_Task"); } set { Set("FingerGuide_Task", value); } }
    public static int FingerGuide_SkillClickStatus { get { return Get("FingerGuide_SkillClickStatus"); } set { Set("FingerGuide_SkillClickStatus", value); } }
    public static int FirsGuide { get { return Get("FirsGuide"); } set { Set("FirsGuide", value); } }
    public static int KeyMoveFinish { get { return Get("KeyMoveFinish"); } set { Set("KeyMoveFinish", value); } }
    public static int IsRecReward { get { return Get("IsRecReward"); } set { Set("IsRecReward", value); } }
    public static int Gift_SuperValue_Status { get { return Get("Gift_SuperValue_Status"); } set { Set("Gift_SuperValue_Status", value); } }
    public static int Gift_Fit_Status { get { return Get("Gift_Fit_Status"); } set { Set("Gift_Fit_Status", value); } }
    public static int Gift_Super_Status { get { return Get("Gift_Super_Status"); } set { Set("Gift_Super_Status", value); } }
    /// <summary>
    /// The only integer here that defaults to 1, so a fresh install reads role 1.
    /// </summary>
    public static int CurrentRoleID { get { return Get("CurrentRoleID", 1); } set { Set("CurrentRoleID", value); } }
    public static int RelayRoleID { get { return Get("RelayRoleID"); } set { Set("RelayRoleID", value); } }
    public static int RoleClothers { get { return Get("RoleClothers"); } set { Set("RoleClothers", value); } }
    public static int CurrentChoseButton { get { return Get("CurrentChoseButton"); } set { Set("CurrentChoseButton", value); } }
    public static int PetLevelInit { get { return Get("PetLevelInit"); } set { Set("PetLevelInit", value); } }
    public static int CoinCount { get { return Get("CoinCount"); } set { Set("CoinCount", value); } }
    public static int DiamondCount { get { return Get("DiamondCount"); } set { Set("DiamondCount", value); } }
    public static int CollectPetchip { get { return Get("CollectPetchip"); } set { Set("CollectPetchip", value); } }
    public static int Recharge { get { return Get("Recharge"); } set { Set("Recharge", value); } }
    public static int StartAddSpeedProCount { get { return Get("StartAddSpeedProCount"); } set { Set("StartAddSpeedProCount", value); } }
    public static int MagentProoCount { get { return Get("MagentProoCount"); } set { Set("MagentProoCount", value); } }
    public static int ProtectionProCount { get { return Get("ProtectionProCount"); } set { Set("ProtectionProCount", value); } }

    public static string LastLoginDate
    {
        // Returns null when the key was never written, unlike EverydayLogBtn, which returns an
        // empty string.
        get { return PlayerPrefs.HasKey("LastLoginDate") ? PlayerPrefs.GetString("LastLoginDate") : null; }
        set { PlayerPrefs.SetString("LastLoginDate", value); }
    }

    public static string EverydayLogBtn
    {
        get { return PlayerPrefs.GetString("EverydayLogBtn", string.Empty); }
        set { PlayerPrefs.SetString("EverydayLogBtn", value); }
    }

    /// <summary>
    /// Keys are built per id, e.g. role 3 uses RoleLevel_3; a role with no stored level reads 0.
    /// </summary>
    public static int getRoleLevel(int roleID) { return Get("RoleLevel_" + roleID); }

    public static void setRoleLevel(int roleID, int level) { Set("RoleLevel_" + roleID, level); }

    public static int getPetLevel(int petID) { return Get("PetLevel_" + petID); }

    /// <summary>
    /// Pet levels use PetLevel_ keys, separate from the PetLevelInit key.
    /// </summary>
    public static void setPetLevel(int petID, int level) { Set("PetLevel_" + petID, level); }

    // The pet chosen in slot pos; 0 = none.
    public static int getPetIDInPos(int pos) { return Get("PetInPos_" + pos); }

    public static float GetRoleIDInterval(int roleID)
    {
        RoleData role = DataFileManager.Instance.GetData<RoleData>("Role").Find(r => r.ID == roleID);
        // Looks up the role row by ID; an unknown id gives an interval of 0.
        return role == null ? 0 : role.SkillInterval;
    }
}
