/*
 * The player unit registers its FSM states, jumps on every touch, and decides what happens on
 * death. Jump moves the FSM into state 2, whose entry adds to JumpingFlag. Dead starts a ghost or
 * relay continuation, or else ends the run through GameFlow. The P-prefixed subclasses add
 * nothing.
 */
using UnityEngine;

public class PlayerBehaviour : UnitBehaviour
{
    public bool RelayOrGhostState { get; set; }
    public BossBehaviour FightingBoss { get; set; }
    public PetBehaviour[] FollowPets { get; private set; }
    public bool Dying;
    private GameObject model;

    public PlayerAnimationController AnimStats
    {
        get { return GetComponent<PlayerAnimationController>(); }
    }

    public override void Awake()
    {
        // Four pet slots; Dead skips null entries.
        FollowPets = new PetBehaviour[4];
        base.Awake();
    }

    protected override void SetUpFSM()
    {
        // Each P_State takes an id, an upward speed set on entry, and whether landing returns to
        // Run. E.g. state 2 jumps at 12 and ends on landing, while state 6 neither jumps nor
        // lands.
        _FSM.AddState(new P_State((long)PlayerStateMachine.State.Run, 0f, false));
        _FSM.AddState(new P_PrepareState(PlayerState.Prepare));
        _FSM.AddState(new P_State(2, 12f, true));
        _FSM.AddState(new P_State(4, 10f, true));
        _FSM.AddState(new P_State(6, 0f, false));
        _FSM.AddState(new P_JumpFlyState(8));
        _FSM.AddState(new P_State(12, 0f, true));
        _FSM.AddState(new P_State(13, 6f, true));
        _FSM.AddState(new P_TravelTimeState(14));
        _FSM.AddState(new P_ChainingState(15));
        _FSM.AddState(new P_ClimbingWallState(16));
    }

    void Start()
    {
        // The handler is removed in OnDestroy so the static event stops calling a destroyed
        // player.
        EasyTouch.On_TouchDown += OnTouchDown;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchDown -= OnTouchDown;
    }

    void OnTouchDown(Gesture gesture)
    {
        Jump();
    }

    public void Jump()
    {
        long s = CurrentState;
        // There is no jump while dying, with movement disabled, in states 6, 8 or 14, or once
        // JumpingFlag reaches 2. Landing in a jump state resets the flag to 0.
        if (!HasState || Dying || !PawnContorl.enablePawnMove || JumpingFlag >= 2 || s == 6 || s == 8 || s == 14)
        {
            return;
        }
        SetState(2);
    }

    public void Dead()
    {
        // Blocks a second death while one is being handled; P_PrepareState clears Dying.
        if (Dying)
        {
            return;
        }
        Dying = true;
        PawnContorl.enablePawnMove = false;
        // Checks run in this order. A follow pet with SkillType 1 adds a GhostControl at this
        // spot. Otherwise, when RelayRoleID is 0, a RelayControl object is created. In any other
        // case, and always while relaying or ghosting, the run ends.
        if (!RelayOrGhostState)
        {
            foreach (PetBehaviour pet in FollowPets)
            {
                if (pet != null && pet.SkillType == 1)
                {
                    gameObject.AddComponent<GhostControl>().getDeadPos = transform.position;
                    return;
                }
            }
            if (SaveDataManager.RelayRoleID == 0)
            {
                new GameObject("RelayControl").AddComponent<RelayControl>().getDeadPos = transform.position;
                return;
            }
        }
        GameFlow.Instance.SetState(StateID.G_RunEnd);
    }

    public void EatCoin(ScenceInteractItem item, int score)
    {
        UIManager.UIEventNotify(UIEventType.ShowPoints, score);
    }

    public void ChangePlayerModel(string modelName)
    {
        // The old model is destroyed first so only one model stays under the player; the new one
        // is centred on the player's origin.
        if (model)
        {
            Destroy(model);
        }
        model = PlayerAssetManager.CreatePlayer(modelName, gameObject.layer);
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
    }
}

public class P1_Behaviour : PlayerBehaviour
{
}

public class P2_Behaviour : PlayerBehaviour
{
}

public class P3_Behaviour : PlayerBehaviour
{
}

public class P101_Behaviour : PlayerBehaviour
{
}
