/*
 * Generic state machine keyed by long IDs. FSM holds the registered states and the current one:
 * SetState runs the old state's Exit before the new one's Enter, and Run forwards each tick to the
 * current state. FSMOwner is a MonoBehaviour base that builds its FSM in Awake with itself as the
 * owner, lets subclasses register states in SetUpFSM, and runs the current state on every Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class FSM<T>
{
    private readonly Dictionary<long, FSMState<T>> states = new Dictionary<long, FSMState<T>>();
    private readonly T owner;

    public FSM(T owner)
    {
        this.owner = owner;
    }

    public FSMState<T> Current { get; private set; }

    /// <summary>
    /// 0 is reported when there is no current state, so a state registered with ID 0 cannot be told
    /// apart from no state.
    /// </summary>
    public long CurrentId { get { return Current == null ? 0 : Current.Id; } }

    public void AddState(FSMState<T> state)
    {
        // Adding a state with an ID already in use replaces the earlier state.
        states[state.Id] = state;
    }

    public FSMState<T> GetState(long id)
    {
        FSMState<T> state;
        states.TryGetValue(id, out state);
        return state;
    }

    public void SetState(long id)
    {
        // An unregistered ID still exits the current state and leaves the machine with no state.
        FSMState<T> next = GetState(id);
        if (Current != null)
        {
            Current.Exit(owner);
        }
        // Current is set before Enter runs, so a state whose Enter calls SetState again hands over
        // correctly to the next state.
        Current = next;
        if (next != null)
        {
            next.Enter(owner);
        }
    }

    public void Run()
    {
        if (Current != null)
        {
            Current.Run(owner);
        }
    }
}

public class FSMState<T>
{
    public FSMState(long id)
    {
        Id = id;
    }

    public long Id { get; private set; }

    public virtual void Enter(T owner)
    {
    }

    public virtual void Run(T owner)
    {
    }

    public virtual void Exit(T owner)
    {
    }
}

public class FSMOwner<T> : MonoBehaviour
{
    protected FSM<T> _FSM;

    public long CurrentState { get { return _FSM == null ? 0 : _FSM.CurrentId; } }

    public virtual void Awake()
    {
        // The cast through object throws unless this component is itself a T, as with a class
        // deriving from FSMOwner of its own type.
        _FSM = new FSM<T>((T)(object)this);
        SetUpFSM();
    }

    public virtual void Update()
    {
        _FSM.Run();
    }

    protected virtual void SetUpFSM()
    {
    }

    public void SetState(long id)
    {
        _FSM.SetState(id);
    }

    public FSMState<T> GetState(long id)
    {
        return _FSM.GetState(id);
    }
}
