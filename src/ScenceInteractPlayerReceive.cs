using UnityEngine;
using GameCommon;

// 作为创建交互物体的一个主体，在必要的时刻采取行动
public class ScenceInteractPlayerReceive : MonoBehaviour
{

    // 不再碰撞物体
    void OnFarawayScenceInteractItem(ScenceInteractItem scenceInteractItem)
    {
        InteractItemType t = scenceInteractItem.InnerData.type;
        // Units in the Props state ignore contacts with items.
        if(gameObject.GetComponent<UnitBehaviour>().CurrentState == (long)UnitState.Props)
        {
            return;
        }
        // Each contact goes to whatever mode is current; non-mode states drop it.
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

        // Types not listed here are ignored.
        switch (t)
        {
            case InteractItemType.CoinNormal:
            case InteractItemType.CoinNormalW:
            case InteractItemType.CoinNormalCW:
            case InteractItemType.AttachCoin:
            case InteractItemType.LineCoin:
            case InteractItemType.ConvexCoin:
            case InteractItemType.GoldHead:
            case InteractItemType.SmallMagnet:
                state.OnGetPoint(scenceInteractItem);
                break;

            case InteractItemType.CoinSuppItem:
            case InteractItemType.MissileItem:
            case InteractItemType.ProtectItem:
            case InteractItemType.PandoraCrate:
            case InteractItemType.HandRocketItem:
            case InteractItemType.MagnetItem:
            case InteractItemType.EmergencyGeneratorItem:
            case InteractItemType.QTEAttachItem:
                state.OnGetItem(scenceInteractItem);
                break;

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
                state.OnMeetTrap(scenceInteractItem);
                break;

                case InteractItemType.Npc:
                case InteractItemType.TransportItem:
                case InteractItemType.SkyObstacle:
                case InteractItemType.GroundArea:
                case InteractItemType.HighTrapArea:
                case InteractItemType.DownTrapArea:
                case InteractItemType.ObstacleArea:
                case InteractItemType.SkyArea:
                state.OnTriggerSomething(scenceInteractItem);
                break;

            default:
                break;
        }
	}

}
