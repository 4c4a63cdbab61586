/*
 * Plays whole runs from the menu: section and item streaming as the player moves, the start items,
 * a relay after the first death, the ghost pet, and falls with no ground beneath. StartRun fixes
 * the random seed, so every run meets the same sections and items. Assertions read the player, the
 * scene roots and the interact items from the scene after stepping frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void StartFromTheMenuRunsStreamsSectionsAndItems()
    {
        StartRun();
        GameObject player = GameFlow.Instance.LocalPlayerObj;
        Assert.NotNull(player.GetComponent("P1_Behaviour"));
        Assert.NotNull(player.GetComponent<Pawn>());
        Assert.NotNull(player.GetComponent<ScenceInteractPlayerReceive>());
        Assert.False(UIManager.Instance.IsShowing("UI_Menu"));
        Assert.True(UIManager.Instance.IsShowing("UI_Main"));
        // Invincible, so the 12 seconds of running can't be cut short by an obstacle.
        Endless.invincible = true;

        float z = player.transform.position.z;
        Run(12f);
        Assert.Same(player, GameFlow.Instance.LocalPlayerObj);
        Assert.True(player.transform.position.z > z + 60);
        int meters = GameFlow.Instance.OneTurnData.meters;
        Assert.True(meters > 60);
        // The distance label must match the meter count to within 1.
        Assert.Equal(meters, int.Parse(Object.FindObjectOfType<UI_Main>()._distanceLabel.text), 1.0);

        SceneRoot[] roots = Object.FindObjectsOfType<SceneRoot>();
        // Sections must reach more than 60 units past the player, while only one to four endless
        // sections stay cached, so streaming keeps ahead without keeping everything.
        Assert.True(roots.Max(r => r.transform.position.z + r.Length) > player.transform.position.z + 60);
        Assert.InRange(SceneAssetManager.Instance.GetCacheCount(GameCommon.SceneData.SceneType.Endless), 1, 4);

        // Only items under the interaction container count. None may lie more than 15 units
        // behind, and none with a collider may lie beyond forwardMax plus 1, yet at least one with
        // a collider must lie ahead.
        ScenceInteractItem[] items = Object.FindObjectsOfType<ScenceInteractItem>().Where(i => i.transform.parent != null && i.transform.parent.name == "_ScenceInteractObjects").ToArray();
        Assert.Contains(items, i => i.worldPos.z > player.transform.position.z && i.GetComponent<Collider>() != null);
        Assert.DoesNotContain(items, i => i.worldPos.z < player.transform.position.z - 15);
        Assert.DoesNotContain(items, i => i.worldPos.z > player.transform.position.z + ScenceInteractObjectManager.forwardMax + 1 && i.GetComponent<Collider>() != null);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void StartBoostsSprintWhenChosenAndMagnetizeTheWholeRun()
    {
        // One of each start item: the magnet is spent at once and lasts the whole run
        // (globalGame), while the sprint waits for the ActionPro choice.
        SaveDataManager.StartAddSpeedProCount = 1;
        SaveDataManager.MagentProoCount = 1;
        StartRun();
        Assert.True(UIManager.Instance.IsShowing("UI_ActionPro"));
        Assert.Equal(0, SaveDataManager.MagentProoCount);
        Assert.True(Player.GetComponent<MagnetControl>().globalGame);

        EngineHost.Click("UI_ActionPro_Use");
        Run(0.5f);
        Assert.NotNull(Player.GetComponent<StartSprintControl>());
        Assert.Equal(0, SaveDataManager.StartAddSpeedProCount);
        Assert.True(Endless.invincible);
        // The sprint ends within 6 seconds, but the whole-run magnet stays.
        Run(6f);
        Assert.Null(Player.GetComponent<StartSprintControl>());
        Assert.NotNull(Player.GetComponent<MagnetControl>());
    }

    [Fact]
    public void FirstDeathRelaysAndSecondEndsTheRunWithCoinsBanked()
    {
        SaveDataManager.CoinCount = 100;
        StartRun();
        GameObject first = GameFlow.Instance.LocalPlayerObj;
        // 7 coins are added by hand so the banked total is known to include them.
        GameFlow.Instance.OneTurnData.AddCoin(7);

        Player.Dead();
        // The relay replaces the player object with one of roles 1 to 3, shielded, and the run
        // goes on.
        RunUntil(() => GameFlow.Instance.LocalPlayerObj != first && Player != null && Player.GetComponent<ShieldControl>() != null, 5f, "relayed");
        Assert.InRange(SaveDataManager.RelayRoleID, 1, 3);
        Assert.NotNull(Player.GetComponent("P" + SaveDataManager.RelayRoleID + "_Behaviour"));
        float z = Player.transform.position.z;
        Run(2f);
        Assert.True(Endless.invincible);
        Assert.Equal(StateID.G_Endless, GameFlow.Instance.CurrentState);
        Assert.True(Player.transform.position.z > z + 5);

        int coins = GameFlow.Instance.OneTurnData.coins;
        Assert.True(coins >= 7);
        Player.Dead();
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_WaitState, 3f, "run ended");
        Run(0.1f);
        // The second death ends the run and adds the run's coins to the saved 100. The player, the
        // HUD and every item are removed.
        Assert.Equal(100 + coins, SaveDataManager.CoinCount);
        Assert.True(GameFlow.Instance.LocalPlayerObj == null);
        Assert.Empty(Object.FindObjectsOfType<PlayerBehaviour>());
        Assert.True(UIManager.Instance.IsShowing("UI_Menu"));
        Assert.False(UIManager.Instance.IsShowing("UI_Main"));
        Assert.Empty(Object.FindObjectsOfType<ScenceInteractItem>());
    }

    [Fact]
    public void GhostPetTurnsTheFirstDeathIntoAGhostThatEndsTheRun()
    {
        // Pet 1 in the first slot gives follow pet skill type 1, which these tests use for the
        // ghost.
        PlayerPrefs.SetInt("PetInPos_0", 1);
        StartRun();
        Assert.Equal(1, Player.FollowPets[0].SkillType);
        GameObject first = GameFlow.Instance.LocalPlayerObj;
        // Renderers of one, two and one materials: the ghost material goes on and the originals
        // come back in their places.
        Material[] originals = { new Material(), new Material(), new Material(), new Material() };
        // Three renderers under the player hold four materials in total.
        SkinnedMeshRenderer[] parts = new SkinnedMeshRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject part = new GameObject("part" + i);
            part.transform.parent = first.transform;
            parts[i] = part.AddComponent<SkinnedMeshRenderer>();
        }
        parts[0].sharedMaterials = new[] { originals[0] };
        parts[1].sharedMaterials = new[] { originals[1], originals[2] };
        parts[2].sharedMaterials = new[] { originals[3] };

        Player.Dead();
        Run(0.5f);
        Assert.Same(first, GameFlow.Instance.LocalPlayerObj);
        Assert.NotNull(first.GetComponent<GhostControl>());
        Assert.True(Player.RelayOrGhostState);

        // Waits for the ghost material to appear on the two-material renderer. When the run ends,
        // all four originals must be back in their order.
        RunUntil(() => parts[1].sharedMaterial != originals[1], 2f, "the ghost material goes on");
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_WaitState, 30f, "the ghost ends the run");
        Assert.Equal(0, SaveDataManager.RelayRoleID);
        Assert.True(UIManager.Instance.IsShowing("UI_Menu"));
        Assert.Equal(originals, parts.SelectMany(p => p.sharedMaterials));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void DeathInTheAirWithNoGroundAheadRevivesThenTheFallEndsTheRun(int pet)
    {
        PlayerPrefs.SetInt("PetInPos_0", pet);
        StartRun();
        // Moves the player 1000 ahead and 10 up, off any section. The run must end within 10
        // seconds both with no pet and with the ghost pet.
        Player.transform.position = new Vector3(3, 10, Player.transform.position.z + 1000);
        Run(0.1f);
        Player.Dead();
        RunUntil(() => GameFlow.Instance.CurrentState == StateID.G_WaitState, 10f, "revived, then the run ends");
    }
}
