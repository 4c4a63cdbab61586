/*
 * Receives the messages ScenceInteractItem sends to the objects it touches and hands the item to
 * the current game mode. Both handlers do nothing while the unit is in the Props state or when the
 * current state is not a G_BaseMode. Leaving an item always goes to OutTriggerSomething. Meeting
 * one is routed by item type to points, pickups, traps or general triggers.
 */
using UnityEngine;
using GameCommon;

// 作为创建交互物体的一个主体，在必要的时刻采取行动
public class ScenceInteractPlayerReceive : MonoBehaviour
{

    // 不再碰撞物体
    void OnFarawayScenceInteractItem(ScenceInteractItem scenceInteractItem)
    {
        InteractItemType t = scenceInteractItem.InnerData.type;
        // Needs a UnitBehaviour on the same object.
        if(gameObject.GetComponent<UnitBehaviour>().CurrentState == (long)UnitState.Props)
        {
            return;
        }
        // Looked up at each message, so the handler follows mode changes.
        G_BaseMode state = GameFlow.Instance.GetState(GameFlow.Instance.CurrentState) as G_BaseMode;
        if (state == null) return;
        state.OutTriggerSomething(scenceInteractItem);

    }

	void OnMeetScenceInteractItem(ScenceInteractItem scenceInteractItem) 
    {
        InteractItemType t = scenceInteractItem.InnerData.type;
        if(gameObject.GetComponent<UnitBehaviour>().CurrentState == (long)UnitState.Props)
        {
            return;
        }
        G_BaseMode state = GameFlow.Instance.GetState(GameFlow.Instance.CurrentState) as G_BaseMode;
        if (state == null) return;

        // Types in none of these groups are ignored.
        switch (t)
        {
            // Coins, magnets and boxes all count as points.
            case InteractItemType.CoinNormal:
            case InteractItemType.CoinNormalW:
            case InteractItemType.CoinNormalCW:
            case InteractItemType.AttachCoin:
            case InteractItemType.LineCoin:
            case InteractItemType.ConvexCoin:
            case InteractItemType.GoldHead:
            case InteractItemType.SmallMagnet:
            case InteractItemType.Coin_Copper:
            case InteractItemType.Coin_Silver:
            case InteractItemType.Coin_Gold:
            case InteractItemType.Coin_Group_Copper:
            case InteractItemType.Coin_Group_Silver:
            case InteractItemType.Coin_Group_Gold:
            case InteractItemType.Coin_Double_Gold:
            case InteractItemType.Box:
                state.OnGetPoint(scenceInteractItem);
                break;

            // Power-up pickups, including the Eat_ types.
            case InteractItemType.CoinSuppItem:
            case InteractItemType.MissileItem:
            case InteractItemType.ProtectItem:
            case InteractItemType.PandoraCrate:
            case InteractItemType.HandRocketItem:
            case InteractItemType.MagnetItem:
            case InteractItemType.EmergencyGeneratorItem:
            case InteractItemType.QTEAttachItem:
            case InteractItemType.Eat_Magnet:
            case InteractItemType.Eat_EnergyDetect:
            case InteractItemType.Eat_Shield_Small:
            case InteractItemType.Eat_Shield_Big:
            case InteractItemType.Eat_Speed:
            case InteractItemType.Eat_Speed_Lump:
            case InteractItemType.Eat_Coin_XXL:
            case InteractItemType.Eat_Energy_XXL:
                state.OnGetItem(scenceInteractItem);
                break;

                // Monsters, traps and obstacles are all handled as traps.
                case InteractItemType.MovingTrap:
                case InteractItemType.HighTrap:
                case InteractItemType.DownTrap:
                case InteractItemType.DownObstacle:
                case InteractItemType.ArmourMonster:
                case InteractItemType.MissileMonster:
                case InteractItemType.MeleeMonster:
                case InteractItemType.RangedMonster:
                case InteractItemType.FlyMonster:
                case InteractItemType.BossMeleeMonster:
                case InteractItemType.BossRangedMonster:
                case InteractItemType.Task_Level_Up:
                case InteractItemType.Trap_Flower:
                case InteractItemType.Monster_NiuHead:
                case InteractItemType.Monster_Vegatable:
                case InteractItemType.Monster_MiFeng:
                case InteractItemType.Trap_Reel_Gun:
                case InteractItemType.Trap_Reel_Saw:
                case InteractItemType.Trap_Coastal_Obstacle:
                case InteractItemType.Trap_Thorn:
                case InteractItemType.Trap_Random_Obstacle:
                state.OnMeetTrap(scenceInteractItem);
                break;

                // Areas, parkour pieces, tasks and transport go to the general trigger handler.
                case InteractItemType.Npc:
                case InteractItemType.TransportItem:
                case InteractItemType.SkyObstacle:
                case InteractItemType.GroundArea:
                case InteractItemType.HighTrapArea:
                case InteractItemType.DownTrapArea:
                case InteractItemType.ObstacleArea:
                case InteractItemType.SkyArea:
                case InteractItemType.Parkour_HighJump:
                case InteractItemType.Task_InBody_Travel:
                case InteractItemType.Parkour_Wall:
                case InteractItemType.Parkour_Rope:
                case InteractItemType.Task_Count:
                case InteractItemType.Task_Interactive:
                case InteractItemType.Task_AreaChange:
                case InteractItemType.Eat_LockCamera:
                state.OnTriggerSomething(scenceInteractItem);
                break;

            default:
                break;
        }
	}

}
