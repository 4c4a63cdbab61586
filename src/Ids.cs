/// <summary>
/// Numeric ids shared across the game: game flow states, guide, player and unit states, and physics
/// layers. Some values coincide across types, e.g. GameMode_Endless and G_Endless are both 4, and
/// Guide matches G_GuideState at 9. ELayerMask values are layer indices that callers shift into bit
/// masks.
/// </summary>
public static class StateID
{
    public const long G_Start = 1;
    public const long G_RunReady = 2;
    public const long G_RunEnd = 3;
    public const long G_Endless = 4;
    public const long G_Level = 5;
    public const long G_Travel = 6;
    public const long G_Reward = 7;
    public const long G_WaitState = 8;
    public const long G_GuideState = 9;
    public const long G_BossState = 10;
}

public enum GameState
{
    GameMode_Endless = 4,
    GameMode_BossMode = 10
}

public static class GFState
{
    public const long Guide = 9;
}

public static class PlayerState
{
    public const long Prepare = 1;
}

public enum UnitState
{
    Props = 7
}

public class PlayerStateMachine
{
    public enum State
    {
        Run = 0
    }
}

public enum ELayerMask
{
    LandMonster = 9,
    ItemAndTrap = 10
}
