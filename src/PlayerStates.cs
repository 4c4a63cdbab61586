/*
 * FSM states that set up a unit's Pawn on entry and steer it each frame. P_State is a generic run
 * or jump state. The other states handle the start delay, flying, timed travel, moving along a
 * chain direction and climbing a wall. They act through owner.PawnContorl, owner.JumpingFlag and
 * owner.SetState.
 */
using UnityEngine;

public class P_State : FSMState<UnitBehaviour>
{
    private float jump;
    private bool land;

    public P_State(long id, float jump, bool land) : base(id)
    {
        this.jump = jump;
        this.land = land;
    }

    public override void Enter(UnitBehaviour owner)
    {
        owner.PawnContorl.Begin(true, true);
        // A positive jump value becomes the starting upward speed, which the default gravity of 30
        // wears down; e.g. 12 rises for 0.4 seconds. Each entry also adds one to JumpingFlag.
        if (jump > 0f)
        {
            owner.PawnContorl.fallSpeed = jump;
            owner.JumpingFlag++;
        }
    }

    public override void Run(UnitBehaviour owner)
    {
        // Requiring fallSpeed <= 0 stops the first frame of a jump, still grounded with upward
        // speed, from ending the jump at once.
        if (land && owner.PawnContorl.isGrounded && owner.PawnContorl.fallSpeed <= 0f)
        {
            owner.JumpingFlag = 0;
            owner.SetState((long)PlayerStateMachine.State.Run);
        }
    }
}

public class P_PrepareState : P_State
{
    private float time;

    public P_PrepareState(long id) : base(id, 0f, false)
    {
    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        time = 0f;
        // Clears what is left from a previous run: the jump count, the vertical speed and the
        // dying flag.
        owner.JumpingFlag = 0;
        owner.PawnContorl.fallSpeed = 0f;
        PlayerBehaviour pb = owner as PlayerBehaviour;
        if (pb)
        {
            pb.Dying = false;
        }
    }

    public override void Run(UnitBehaviour owner)
    {
        time += Time.deltaTime;
        // Half a second after entry, the unit switches to Run.
        if (time > 0.5f)
        {
            owner.SetState((long)PlayerStateMachine.State.Run);
        }
    }
}

public class P_JumpFlyState : FSMState<UnitBehaviour>
{
    public float jumpTime;

    public P_JumpFlyState(long id) : base(id)
    {
    }

    public override void Enter(UnitBehaviour owner)
    {
        // With no forward run and no gravity, the Pawn moves only by whatever drive is set.
        owner.PawnContorl.Begin(false, false);
        owner.JumpingFlag = 1;
    }
}

public class P_TravelTimeState : FSMState<UnitBehaviour>
{
    public float speed = 20f;

    public P_TravelTimeState(long id) : base(id)
    {
    }

    public override void Enter(UnitBehaviour owner)
    {
        owner.PawnContorl.Begin(false, true);
    }

    public override void Run(UnitBehaviour owner)
    {
        // With running off, this drive of 20 units per second is the only forward motion, while
        // gravity still applies.
        owner.PawnContorl.drive = Vector3.forward * speed;
    }
}

public class P_ChainingState : FSMState<UnitBehaviour>
{
    private Vector3 dir = Vector3.forward;

    public P_ChainingState(long id) : base(id)
    {
    }

    public void SetParam(Vector3 dir)
    {
        this.dir = dir;
    }

    public override void Enter(UnitBehaviour owner)
    {
        owner.PawnContorl.Begin(false, false);
        owner.JumpingFlag = 0;
    }

    public override void Run(UnitBehaviour owner)
    {
        // Moves along dir, set through SetParam, at the pawn's run speed and without gravity.
        owner.PawnContorl.drive = dir * owner.PawnContorl.moveSpeed;
    }
}

public class P_ClimbingWallState : FSMState<UnitBehaviour>
{
    public float angle;

    public P_ClimbingWallState(long id) : base(id)
    {
    }

    public void SetParam(float angle)
    {
        this.angle = angle;
    }

    public override void Enter(UnitBehaviour owner)
    {
        owner.PawnContorl.Begin(false, false);
        // Rises at 5 units per second with gravity off.
        owner.PawnContorl.drive = Vector3.up * 5f;
    }

    public override void Run(UnitBehaviour owner)
    {
        Pawn p = owner.PawnContorl;
        // Once gravity is turned back on from outside, the climb becomes a forward run with a
        // small upward speed of 4.
        if (p.useGravity && !p.runForward)
        {
            p.runForward = true;
            p.drive = Vector3.zero;
            p.fallSpeed = 4f;
        }
    }
}
