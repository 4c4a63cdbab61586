/// <summary>
/// Exposes the Pawn component, a settable JumpingFlag, and whether its state machine has a current
/// state.
/// </summary>
public class UnitBehaviour : FSMOwner<UnitBehaviour>
{
    public Pawn PawnContorl
    {
        get { return GetComponent<Pawn>(); }
    }

    public int JumpingFlag { get; set; }

    public bool HasState
    {
        get { return _FSM.Current != null; }
    }
}
