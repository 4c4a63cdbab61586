/*
 * States for GameFlow's state machine. Start moves straight to RunReady, which clears the run
 * counters, resets endless mode, spawns the local player and an optional pet, closes the menu and
 * enters Endless. RunEnd adds the run's coins to the saved total, removes the player, pets, relay
 * object, scene segments and interact objects, resets endless mode, shows the menu and rests in
 * Wait. Guide mode hands over to Endless at the player's current position once the player passes
 * the end of scene 0.
 */
using System.Collections.Generic;
using GameCommon;
using UnityEngine;

public class G_StartState : FSMState<GameFlow>
{
    public G_StartState(long id) : base(id)
    {
    }

    public override void Enter(GameFlow owner)
    {
        // This works from inside Enter because FSM sets Current before calling Enter, so this call
        // exits Start and enters RunReady.
        owner.SetState(StateID.G_RunReady);
    }
}

public class G_RunReadyState : FSMState<GameFlow>
{
    public G_RunReadyState(long id) : base(id)
    {
    }

    public override void Enter(GameFlow owner)
    {
        // The run counters are cleared first, so nothing from the previous run reaches this run's
        // score.
        owner.OneTurnData.Clear();
        SaveDataManager.RelayRoleID = 0;
        // The Endless state must be registered as a G_EndlessMode; otherwise this is null and
        // Reset throws.
        G_EndlessMode endless = owner.GetState(StateID.G_Endless) as G_EndlessMode;
        endless.Reset();
        endless.invincible = false;
        GameObject go = owner.CreateLocalPlayer(RoleAssetmanager.Instance.GetRoleData(SaveDataManager.CurrentRoleID));
        AudioController.Instance.SetAudioSource(go);
        // A pet ID of 0 means the chosen slot has no pet, so none is spawned.
        int petID = SaveDataManager.getPetIDInPos(SaveDataManager.CurrentChoseButton);
        if (petID != 0)
        {
            go.GetComponent<PlayerBehaviour>().FollowPets[0] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
        }
        UIManager.Instance.CloseUI("UI_Menu");
        // The switch to Endless comes last, after the player, pet and UI are ready.
        owner.SetState(StateID.G_Endless);
    }
}

public class G_RunEndState : FSMState<GameFlow>
{
    public G_RunEndState(long id) : base(id)
    {
    }

    public override void Enter(GameFlow owner)
    {
        // Coins are added to the save before any cleanup, and the menu's coin display is refreshed
        // from it at the end.
        SaveDataManager.CoinCount += owner.OneTurnData.coins;
        GameObject player = owner.LocalPlayerObj;
        if (player)
        {
            foreach (PetBehaviour pet in player.GetComponent<PlayerBehaviour>().FollowPets)
            {
                // Empty pet slots are null and are skipped.
                if (pet != null)
                {
                    Object.Destroy(pet.gameObject);
                }
            }
            Object.Destroy(player);
        }
        GameObject relay = GameObject.Find("RelayControl");
        if (relay)
        {
            Object.Destroy(relay);
        }
        UIManager.Instance.CloseUI("UI_Main");
        SceneAssetManager.Instance.Clear(SceneData.SceneType.Endless);
        SceneAssetManager.Instance.Clear(SceneData.SceneType.Boss);
        ScenceInteractObjectManager.Instance.Clear();
        G_EndlessMode endless = owner.GetState(StateID.G_Endless) as G_EndlessMode;
        endless.Reset();
        endless.invincible = false;
        UIManager.Instance.ShowUI("UI_Menu");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        // Wait has no behaviour of its own, so the flow stays idle until another caller sets a
        // state.
        owner.SetState(StateID.G_WaitState);
    }
}

public class G_WaitState : FSMState<GameFlow>
{
    public G_WaitState(long id) : base(id)
    {
    }
}

public class G_GuideMode : G_BaseMode
{
    /// <summary>
    /// sectionEnd is the world z that ends the guide section.
    /// </summary>
    private float sectionEnd;

    public G_GuideMode(long id) : base(id)
    {
    }

    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);
        pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        SceneData first = DataFileManager.Instance.GetData<SceneData>("SceneList").Find(s => s.ID == 0);
        // With no scene 0 the end is z = 0, so the guide ends on the first Run where the player is
        // past it.
        sectionEnd = first != null ? first.Length : 0f;
    }

    public override void Run(GameFlow owner)
    {
        GameObject player = owner.LocalPlayerObj;
        if (!player)
        {
            return;
        }
        pb = player.GetComponent<PlayerBehaviour>();
        if (player.transform.position.z > sectionEnd)
        {
            // The endless mode resumes where the player is, with the overrun it counted while the
            // guide ran.
            G_EndlessMode endless = owner.GetState(StateID.G_Endless) as G_EndlessMode;
            endless.lastOverrun = endless.overrunDistance;
            endless.StartPosition = player.transform.position;
            SaveDataManager.GuideProgress = 0;
            owner.SetState(StateID.G_Endless);
        }
    }
}

public class G_LevelMode : G_BaseMode
{
    public G_LevelMode(long id) : base(id)
    {
    }
}

public class G_TravelMode : G_BaseMode
{
    public G_TravelMode(long id) : base(id)
    {
    }
}

public class G_RewardMode : G_BaseMode
{
    public G_RewardMode(long id) : base(id)
    {
    }
}
