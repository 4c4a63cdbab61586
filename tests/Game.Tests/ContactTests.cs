/*
 * Places single items in front of a running player with Place, then steps frames to check what
 * each contact does to the run. It covers coin counting, monster stomps and side hits, traps under
 * shields, wall climbing, magnets, hanging coins and timed power-ups. Every test starts from
 * StartRun in the constructor, so the player is already running in the endless mode with the seed
 * fixed. Several tests turn forward running off so the player stays over an item placed at
 * distance 0.
 */
using GameCommon;
using UnityEngine;
using Xunit;

public class ContactTests : GameTest
{
    public ContactTests()
    {
        StartRun();
    }

    [Fact]
    public void CoinIsCountedAndRemoved()
    {
        // Three units ahead at the default height, which a second of running reaches. A destroyed
        // Unity object compares equal to null through Unity's overloaded equality, hence the coin
        // == null checks.
        ScenceInteractItem coin = Place(InteractItemType.Coin_Copper, 3f);
        int copper = GameFlow.Instance.OneTurnData.copperCoins;
        Run(1f);
        Assert.True(coin == null);
        Assert.Equal(copper + 1, GameFlow.Instance.OneTurnData.copperCoins);
    }

    [Fact]
    public void StompFromAboveBouncesAndSideHitKills()
    {
        // Forward running is off and the player is lifted 3 units above a monster at the same z,
        // so the contact comes from above.
        Player.PawnContorl.runForward = false;
        ScenceInteractItem monster = Place(InteractItemType.Monster_NiuHead, 0f, 0.5f);
        Player.transform.position += Vector3.up * 3;
        Run(1f);
        Assert.Equal(1, GameFlow.Instance.OneTurnData.monsters);
        Assert.Equal(ScenceInteractItem.TouchSide.Up, monster.touchSide);
        // A RelayRoleID of 0 means no relay started, so a stomp costs no life.
        Assert.Equal(0, SaveDataManager.RelayRoleID);

        Player.PawnContorl.runForward = true;
        GameObject first = GameFlow.Instance.LocalPlayerObj;
        // A side hit on a second monster leaves the kill count at 1 and replaces the player object
        // with a relay role.
        Place(InteractItemType.Monster_NiuHead, 3f);
        Run(2f);
        Assert.Equal(1, GameFlow.Instance.OneTurnData.monsters);
        Assert.NotSame(first, GameFlow.Instance.LocalPlayerObj);
        Assert.NotEqual(0, SaveDataManager.RelayRoleID);
    }

    [Fact]
    public void SideOfContactFollowsTheItemShape()
    {
        Player.PawnContorl.runForward = false;
        // No model: a unit box, touched from above.
        ScenceInteractItem blank = Place(InteractItemType.BlankObject, 0f, 0.5f);
        Player.transform.position += Vector3.up * 3;
        Run(1f);
        Assert.Equal(ScenceInteractItem.TouchSide.Up, blank.touchSide);

        // Narrow across, tall and deep: touched from the side.
        ScenceInteractItem narrow = Place(InteractItemType.BlankObject, 0f, 0f);
        // The item is 0.4 wide, 2 tall and 2 deep, and is shifted 0.7 to the left, so the player
        // meets it side-on and the test expects Right.
        narrow.colliderSize = new Vector3(0.4f, 2f, 2f);
        narrow.transform.position += Vector3.left * 0.7f;
        Run(0.1f);
        Assert.Equal(ScenceInteractItem.TouchSide.Right, narrow.touchSide);
    }

    [Fact]
    public void WallTriggerStartsClimbing()
    {
        Place(InteractItemType.Parkour_Wall, 3f);
        // The climbing component appears on contact, and one more short step lets the state
        // machine enter the state asserted as 16.
        RunUntil(() => Player.GetComponent<ClimbingWallControl>() != null, 1f, "wall reached");
        Run(0.1f);
        Assert.Equal(16, Player.CurrentState);
    }

    [Fact]
    public void MagnetFliesCoinsInRangeToThePlayer()
    {
        Place(InteractItemType.Eat_Magnet, 2f);
        Run(0.5f);
        Assert.NotNull(Player.GetComponent<MagnetControl>());
        // The silver coin sits 2.5 up, out of running reach, so only the magnet can bring it in.
        ScenceInteractItem coin = Place(InteractItemType.Coin_Silver, 2f, 2.5f);
        int silver = GameFlow.Instance.OneTurnData.silverCoins;
        Run(1.5f);
        Assert.True(coin == null);
        Assert.Equal(silver + 1, GameFlow.Instance.OneTurnData.silverCoins);
    }

    [Fact]
    public void ShieldKeepsThePlayerAliveThroughALethalTrap()
    {
        // The shield is added and stepped once before the trap is placed, so it is active at the
        // moment of contact.
        Player.gameObject.AddComponent<ShieldControl>().ControlType = InteractItemType.Eat_Shield_Small;
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        Run(0.1f);
        ScenceInteractItem trap = Place(InteractItemType.Trap_Thorn, 3f);
        Run(1.5f);
        Assert.Same(player, GameFlow.Instance.LocalPlayerObj);
        Assert.Null(GameObject.Find("RelayControl"));
        Assert.Equal(0, SaveDataManager.RelayRoleID);
        Assert.True(trap == null);
    }

    [Fact]
    public void OverlappingShieldsProtectUntilTheLastEnds()
    {
        Place(InteractItemType.Eat_Shield_Big, 1f);
        Run(3f);
        Place(InteractItemType.Eat_Shield_Small, 1f);
        Run(0.5f);
        // This is the tip sprite shown while a shield is active.
        Assert.Equal("UI_Main_Sheild", Object.FindObjectOfType<UI_Main>()._gameTip.GetComponent<UISprite>().spriteName);
        Run(2f);
        // Two seconds on, the small shield has ended while the big one remains: one component is
        // left, the run is still invincible, and the trap costs no life.
        Assert.Single(Player.GetComponents<ShieldControl>());
        Assert.True(Endless.invincible);
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        Place(InteractItemType.Trap_Thorn, 3f);
        Run(1f);
        Assert.Same(player, GameFlow.Instance.LocalPlayerObj);
        Assert.Equal(0, SaveDataManager.RelayRoleID);
    }

    [Fact]
    public void HangingCoinIsTakenByJumpingUnderIt()
    {
        // Relies on a hanging coin in the shipped scene content. It has no box collider, so it is
        // taken only by the touch-triggered jump under it.
        RunUntil(() => Object.FindObjectOfType<CoinControl>() != null, 5f, "the shipped hanging coin loads");
        ScenceInteractItem coin = Object.FindObjectOfType<CoinControl>().GetComponent<ScenceInteractItem>();
        Run(0.1f);
        Assert.Null(coin.GetComponent<BoxCollider>());
        RunUntil(() => Player.transform.position.z > coin.transform.position.z - 4f, 5f, "the player nears it");
        int coins = GameFlow.Instance.OneTurnData.coins;
        EasyTouch.FireTouchDown();
        Run(0.5f);
        Assert.True(coin == null);
        Assert.Equal(coins + 1, GameFlow.Instance.OneTurnData.coins);
    }

    [Fact]
    public void RandomObstacleNeverThrows()
    {
        G_BaseMode mode = Endless;
        // Ten seeds give the random obstacle ten different draws, and the only check is that none
        // of them logs an error.
        for (int seed = 0; seed < 10; seed++)
        {
            UnityEngine.Random.seed = seed;
            mode.OnMeetTrap(Place(InteractItemType.Trap_Random_Obstacle, 20f));
        }
        Run(0.5f);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void PowerUpsEndOnTheirTime()
    {
        Player.PawnContorl.runForward = false;
        // The detect control must be gone by 4.5 seconds, while the up control outlasts it and is
        // gone by 5.5 seconds.
        Player.gameObject.AddComponent<EnergyDetectControl>();
        Player.gameObject.AddComponent<EnergyUpControl>();
        Run(4.5f);
        Assert.Null(Player.GetComponent<EnergyDetectControl>());
        Assert.NotNull(Player.GetComponent<EnergyUpControl>());
        Run(1f);
        Assert.Null(Player.GetComponent<EnergyUpControl>());
    }

    [Fact]
    public void BodyTravelInvincibilityEndsWithTheTravel()
    {
        ScenceInteractItem travel = Place(InteractItemType.Task_InBody_Travel, 3f);
        // A two-point path lasting one second, from the item's origin to 2 up and 10 ahead.
        // Invincibility must start with the travel and end within three seconds.
        IIParam_Move move = travel.InnerData.AddParam<IIParam_Move>();
        move.costTime = 1f;
        move.points = new System.Collections.Generic.List<InteractVector3<float>> { new InteractVector3<float>(0, 0, 0), new InteractVector3<float>(0, 2, 10) };
        RunUntil(() => Endless.invincible, 1f, "travel starts");
        RunUntil(() => !Endless.invincible, 3f, "travel ends");
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
