/*
 * Config row classes and the enums they use; DataFileManager fills them from JSON lists, matching
 * public fields by name and enums by member name. InteractItemType lists every kind of placeable
 * item and ends with three aliases that reuse existing values.
 */
using System.Collections.Generic;

namespace GameCommon
{
    public enum InteractItemType
    {
        /// <summary>
        /// Members without explicit values number from 0 in declaration order, so inserting or
        /// reordering members shifts the value of every later one.
        /// </summary>
        ZhuYi,
        Coin_Copper,
        Coin_Silver,
        Coin_Gold,
        Coin_Group_Copper,
        Coin_Group_Silver,
        Coin_Group_Gold,
        Coin_Double_Gold,
        Box,
        Task_Level_Up,
        Trap_Flower,
        Monster_NiuHead,
        Monster_Vegatable,
        Monster_MiFeng,
        Trap_Reel_Gun,
        Trap_Reel_Saw,
        Trap_Coastal_Obstacle,
        Trap_Thorn,
        Trap_Random_Obstacle,
        Parkour_HighJump,
        Task_InBody_Travel,
        Parkour_Wall,
        Parkour_Rope,
        Task_Count,
        Task_Interactive,
        Task_AreaChange,
        Eat_LockCamera,
        Eat_Magnet,
        Eat_EnergyDetect,
        Eat_Shield_Small,
        Eat_Shield_Big,
        Eat_Speed,
        Eat_Speed_Lump,
        Eat_Coin_XXL,
        Eat_Energy_XXL,
        Monster23,
        Monster21,
        Monster19,
        Monster20,
        WuJin,
        Monster22,
        Monster17,
        BossRangedMonster,
        ArmourMonster,
        BlankObject,
        DownObstacle,
        MissileMonster,
        MeleeMonster,
        RangedMonster,
        FlyMonster,
        BossMeleeMonster,
        CoinNormalCW,
        AttachCoin,
        LineCoin,
        ConvexCoin,
        TransportItem,
        CoinNormal,
        SkyArea,
        PandoraCrate,
        QTEAttachItem,
        CoinNormalW,
        GoldHead,
        SmallMagnet,
        CoinSuppItem,
        MissileItem,
        ProtectItem,
        HandRocketItem,
        MagnetItem,
        EmergencyGeneratorItem,
        MovingTrap,
        HighTrap,
        DownTrap,
        Npc,
        SkyObstacle,
        GroundArea,
        HighTrapArea,
        DownTrapArea,
        ObstacleArea,
        Shield,
        /// <summary>
        /// GoldCoin and SanXiaoShi equal Coin_Gold, and Coin equals Coin_Copper. They compare equal
        /// and cannot be separate case labels next to their targets.
        /// </summary>
        GoldCoin = Coin_Gold,
        SanXiaoShi = Coin_Gold,
        Coin = Coin_Copper
    }

    public enum SoundID
    {
        FlyCoin,
        Coin_Copper,
        Coin_Silver,
        Coin_Gold,
        Eat_Item,
        Parkour_HighJump,
        Parkour_Rope,
        Interactive_Toll,
        Env_Village,
        Env_Mine,
        Boss_Entry,
        SoundID_Run,
        RoleDead,
        Revive,
        Voice,
        Btn,
        Role_Change
    }

    public class SceneData
    {
        public enum SceneType
        {
            /// <summary>
            /// The explicit values keep Endless at 0 and Boss at 1. G_RunEndState clears the scene
            /// segments of both types.
            /// </summary>
            Endless = 0,
            Boss = 1
        }

        /// <summary>
        /// G_GuideMode looks up the row with ID 0 and uses its Length as the end of the guide
        /// section.
        /// </summary>
        public int ID;
        public string ResName;
        public float Length;
        public SceneType Type;
        public int Group;
    }

    public class InteractConfig
    {
        public InteractItemType type;
        public List<string> resList;
    }

    public class SoundData
    {
        public SoundID SoundID;
        public int RoleID;
        public string ResName;
    }

    public class RoleData
    {
        public int ID;
        public string Model;
        public int LevelUpper;
        public float SkillInterval;
        /// <summary>
        /// RoleAssetmanager reads these two values for the role currently saved in SaveDataManager.
        /// </summary>
        public float GhostDrugPro;
        public float TouchCoinPro;
    }

    public class TaskData
    {
        public enum eTaskConditionType
        {
            CollectCoin,
            Score,
            Task_Monster,
            Task_Goldbomb,
            Task_Dead,
            Task_Travel_Body,
            Task_Han_Man,
            Task_Han_Life,
            Eat_Magnet,
            Task_Something_Back,
            RunDistance,
            StartMoveAdd,
            UseFit
        }

        public int ID;
        public string Kind;
        /// <summary>
        /// Task progress arrives through GlobalEvent's static notifiers, which pass the condition
        /// type and amount to TaskAssetManager.AddProgress.
        /// </summary>
        public eTaskConditionType ConditionType;
        public int Amount;
        public int Reward;
    }

    public class AchieveData
    {
        public int ID;
    }

    public class MountData
    {
        public int ID;
        public string Model;
        /// <summary>
        /// GetMountSkill returns these two as an array, SkillOne first.
        /// </summary>
        public int SkillOne;
        public int SkillTwo;
    }

    public class ItemsData
    {
        public int ID;
    }

    public class RewardData
    {
        /// <summary>
        /// Counter must be one of coins, silverCoins, copperCoins, meters, monsters, luckyCoins or
        /// petDebris. RewardAssetManager.CurrentScore ignores any other name.
        /// </summary>
        public string Counter;
        public int Weight;
    }

    public class PetData
    {
        public int ID;
        public string Model;
        public int SkillType;
    }
}
