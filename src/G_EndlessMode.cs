/*
 * Runs the endless-run game mode: entering builds a queue of scene segment ids and loads the first
 * segments, with the set chosen by guide progress, then places the player and pets and ties
 * forward movement to a distance counter that feeds turn data, UI and tasks.
 * SceneAssetManager.OnSceneReady adds each loaded root's length to totalDistance and arms
 * checking, and Run then streams in the next queued segment once the player gets within 60 units
 * of the end of loaded track. Exit saves position and distance so a later Enter with nonzero
 * totalDistance resumes without reloading, and Resume rebinds everything to a given player.
 */
using GameCommon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class G_EndlessMode : G_BaseMode
{
    /// <summary>
    /// Segment ids waiting to load, consumed by GetNextId and replaced whole by CreateLoadQueue.
    /// </summary>
    private Queue<int> loadQueue = new Queue<int>();

    public G_EndlessMode(long id)
        :base(id) 
    {
    }

    /// <summary>
    /// Armed by OnSceneReady, or on Enter when Endless scenes are already cached; Run clears it as
    /// it requests a load, so each ready event leads to at most one request.
    /// </summary>
    private bool checking;

    /// <summary>
    /// Written by Exit and restored into overrunDistance by Enter's resume path.
    /// </summary>
    public float lastOverrun;

    /// <summary>
    /// CreateLoadQueue's loop runs from this value while it stays below 1, so 0 gives one pass with
    /// offset 0 and 1 or more adds no group ids.
    /// </summary>
    public static int StartIndex = 0;

    public Vector3 StartPosition
    {
        get
        {
            return startPos;
        }
        set
        {
            startPos = value;
            // The distance counter starts 20 behind the z coordinate, e.g. z 22 gives 2.
            overrunDistance = startPos.z - 20;
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Fresh runs start at z 22 with a zero distance counter.
        startPos = new Vector3(0, 0, 22);
        overrunDistance = 0;
        UI_ActionPro.ClearUserCount();
    }

    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);
        UIManager.Instance.ShowUI("UI_Loading");
        UIManager.UIEventNotify(UIEventType.ShowPauseBtn, 1);
        // With segments already cached, Run may request the next one at once instead of waiting
        // for OnSceneReady.
        if (SceneAssetManager.Instance.GetCacheCount(SceneData.SceneType.Endless) > 0)
        {
            checking = true;
        }
        SceneAssetManager.Instance.OnSceneReady = (root) =>
        {
            this.totalDistance += root.Length;
            checking = true;
        };

        // A zero totalDistance means nothing is loaded yet, so this is a fresh run; otherwise the
        // else branch resumes.
        if (totalDistance == 0)
        {
            // The queue must exist before the GetNextId calls below.
            CreateLoadQueue();
            // Guide_TouchFinish of -1 forces guide progress back to 0.
            if (SaveDataManager.Guide_TouchFinish == -1)
            {
                SaveDataManager.GuideProgress = 0;
            }
            // Progress 0, 101 and 102 load four queued segments plus backgrounds; 1 loads scene 0
            // plus three queued plus backgrounds; 2 to 5 load scene 0 plus two queued, without
            // backgrounds. Other values load nothing and OnBegin is not reached here.
            if (SaveDataManager.GuideProgress == 0)
            {
                startPos = new Vector3(0, 0.1f, 22);
                // Array elements are evaluated left to right, so the four dequeues keep queue
                // order.
                SceneAssetManager.Instance.LoadScenes(new int[] { GetNextId(), GetNextId(), GetNextId(), GetNextId() }, () =>
                {
                    SceneAssetManager.Instance.LoadBackgrounds(() =>
                    {
                        OnBegin(owner);
                    });
                }
                );
            }
            else if (SaveDataManager.GuideProgress == 1)
            {
                startPos = new Vector3(0, 0, 15);
                SceneAssetManager.Instance.LoadScenes(new int[] { 0, GetNextId(), GetNextId(), GetNextId() }, () =>
                {
                    SceneAssetManager.Instance.LoadBackgrounds(() =>
                    {
                        OnBegin(owner);
                    });
                }
                );
            }
            else if (SaveDataManager.GuideProgress == 2)
            {
                startPos = new Vector3(0, 0, 15);
                SceneAssetManager.Instance.LoadScenes(new int[] { 0, GetNextId(), GetNextId() }, () => { OnBegin(owner); });
            }
            else if (SaveDataManager.GuideProgress == 3)
            {
                startPos = new Vector3(0, 0, 22);
                SceneAssetManager.Instance.LoadScenes(new int[] { 0, GetNextId(), GetNextId() }, () => { OnBegin(owner); });
            }
            else if (SaveDataManager.GuideProgress == 4)
            {
                startPos = new Vector3(0, 0, 22);
                SceneAssetManager.Instance.LoadScenes(new int[] { 0, GetNextId(), GetNextId() }, () => { OnBegin(owner); });
            }
            else if (SaveDataManager.GuideProgress == 5)
            {
                startPos = new Vector3(0, 0, 22);
                SceneAssetManager.Instance.LoadScenes(new int[] { 0, GetNextId(), GetNextId() }, () => { OnBegin(owner); });
            }
            else if (SaveDataManager.GuideProgress == 101 || SaveDataManager.GuideProgress == 102)
            {
                startPos = new Vector3(0, 0, 22);
                SceneAssetManager.Instance.LoadScenes(new int[] { GetNextId(), GetNextId(), GetNextId(), GetNextId() }, () =>
                {
                    SceneAssetManager.Instance.LoadBackgrounds(() =>
                    {
                        OnBegin(owner);
                    });
                }
                );
            }
        }
        else
        {
            // Resume path: everything is still loaded, so only the scene type and saved distance
            // are restored.
            SceneAssetManager.Instance.currentType = SceneData.SceneType.Endless;
            overrunDistance = lastOverrun;
            OnBegin(owner);
        }
    }

    private GameObject npc;

    private void OnBegin(GameFlow owner)
    {
        Debuger.Log("G_EndlessMode:OnBegin");
        // Repositions and resets the player, arranges pets, binds the camera and movement hook,
        // then either starts play or hands over to the guide state.
        pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        pb.PawnContorl.Reset();
        pb.transform.position = startPos + UnityEngine.Vector3.up * 0.1f;
        pb.transform.rotation = UnityEngine.Quaternion.identity;

        if (pb.FollowPets != null)
        {
            for (int i = 0; i < pb.FollowPets.Length; i++)
            {
                PetBehaviour pet = pb.FollowPets[i];
                if (pet != null)
                {
                    Vector3 offset;

                    // Slots 0 and 2 ride low at 0.3, slots 1 and 3 high at 0.7; slots 0 and 1 sit
                    // 0.5 behind, 2 and 3 sit 0.8 behind; any further slot uses slot 0's offset.
                    switch (i)
                    {
                        case 0:
                            offset = new Vector3(0, 0.3f, -0.5f);
                            break;
                        case 1:
                            offset = new Vector3(0, 0.7f, -0.5f);
                            break;
                        case 2:
                            offset = new Vector3(0, 0.3f, -0.8f);
                            break;
                        case 3:
                            offset = new Vector3(0, 0.7f, -0.8f);
                            break;
                        default:
                            offset = new Vector3(0, 0.3f, -0.5f);
                            break;
                    }
                    pet.SetFollow(pb, offset, 45);
                }
            }
        }

        FollowCameraBase.SetCamera_Normal(pb.transform);

        pb.PawnContorl.OnMoveDelta = (x) =>
        {
            // Only forward z movement counts, and 22 is subtracted for the reported meters, e.g. a
            // counter of 122 reports 100.
            overrunDistance += x.z;

            GameFlow.Instance.OneTurnData.meters = (int)(overrunDistance - 22);

            UIManager.UIEventNotify(UIEventType.ShowDisctance, overrunDistance - 22);

            GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunDistance,
                   (int)(overrunDistance - 22));
        };

        AudioController.Instance.Play(SoundID.SoundID_Run, true);
        pb.SetState(PlayerState.Prepare);
        UIManager.Instance.ShowUI("UI_Main");
        UIManager.Instance.CloseUI("UI_Loading");

        // Start items are offered only near the start, so a resume with a larger saved distance
        // skips them.
        if (overrunDistance <= 10)
        {
            GameStartControl();
        }
        if (npc != null)
        {
            GameObject.Destroy(npc);
        }

        // Guide steps other than 0, 101 and 102 close the main UI and switch to the Guide state;
        // otherwise the player is put back on startPos without the 0.1 lift.
        if (SaveDataManager.GuideProgress != 0 && SaveDataManager.GuideProgress != 101 && SaveDataManager.GuideProgress != 102)
        {
            UIManager.Instance.CloseUI("UI_Main");
            owner.SetState(GFState.Guide);
        }
        else
        {
            pb.transform.position = startPos;
        }
    }

    public override void Run(GameFlow owner)
    {
        // Nothing runs until OnBegin or Resume has set pb.
        if (pb == null || pb.PawnContorl == null)
        {
            return;
        }
        base.Run(owner);
        // Loads when within 60 of the end of loaded track, e.g. total 200 and counter 145 give 55,
        // which triggers.
        if (checking && Mathf.Abs(overrunDistance - totalDistance) < 60)
        {
            checking = false;
            // Caps the Endless cache by dropping its first entry once three or more are held.
            if (SceneAssetManager.Instance.GetCacheCount(SceneData.SceneType.Endless) >= 3)
            {
                SceneAssetManager.Instance.RemoveCache(SceneData.SceneType.Endless, 0);
            }
            // When this finishes, OnSceneReady extends totalDistance and re-arms checking.
            SceneAssetManager.Instance.LoadSceneNext(GetNextId());
        }
    }

    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);
        // Saved so Enter's resume path continues from here.
        startPos = pb.transform.position;
        lastOverrun = overrunDistance;
        // Stops loads finishing after exit from changing totalDistance.
        SceneAssetManager.Instance.OnSceneReady = null;
    }

    public void Resume(PlayerBehaviour _pb)
    {
        // Unlike OnBegin, keeps the player's position and the UI, and only rebinds pets, camera,
        // movement and sound to the given player.
        pb = _pb;
        if (pb.FollowPets != null)
        {
            for (int i = 0; i < pb.FollowPets.Length; i++)
            {
                PetBehaviour pet = pb.FollowPets[i];
                if (pet != null)
                {
                    Vector3 offset;

                    switch (i)
                    {
                        case 0:
                            offset = new Vector3(0, 0.3f, -0.5f);
                            break;
                        case 1:
                            offset = new Vector3(0, 0.7f, -0.5f);
                            break;
                        case 2:
                            offset = new Vector3(0, 0.3f, -0.8f);
                            break;
                        case 3:
                            offset = new Vector3(0, 0.7f, -0.8f);
                            break;
                        default:
                            offset = new Vector3(0, 0.3f, -0.5f);
                            break;
                    }

                    pet.SetFollow(pb, offset, 45);
                }
            }
        }

        pb.PawnContorl.enablePawnMove = true;

        (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;

        // Binds the camera only after ForceSmoothY is turned off on the normal follow camera
        // above.
        FollowCameraBase.SetCamera_Normal(pb.transform);

        pb.PawnContorl.OnMoveDelta = (x) =>
        {
            overrunDistance += x.z;


  GameFlow.Instance.OneTurnData.meters = (int)(overrunDistance - 22);

  UIManager.UIEventNotify(UIEventType.ShowDisctance, overrunDistance - 22);

  GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunDistance,
    (int)(overrunDistance - 22));
        };

        AudioController.Instance.Play(SoundID.SoundID_Run, true);
        pb.SetState(PlayerState.Prepare);
    }

    //游戏开始的时候使用
    void GameStartControl()
    {
        // The sprint item is offered through a prompt and consumed only when the callback returns
        // "sprint"; the magnet below is consumed without asking.
        if (SaveDataManager.StartAddSpeedProCount > 0)
        {
            UI_ActionPro.ShowPro("actionSprint", (b) =>
            {
                if (b == "sprint")
                {
                    GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.StartMoveAdd, 1);
                    SaveDataManager.StartAddSpeedProCount--;
                    JavaCommunication.Instance.OnTDEvent("道具购买与使用", "道具购买与使用", "开局加速使用次数");
                    
                    GameFlow.Instance.LocalPlayerObj.AddComponent<StartSprintControl>();
                }
            });
        }
        if (SaveDataManager.MagentProoCount > 0)
        {
            SaveDataManager.MagentProoCount--;
            GameFlow.Instance.LocalPlayerObj.AddComponent<MagnetControl>().globalGame = true;
            JavaCommunication.Instance.OnTDEvent("道具购买与使用", "道具购买与使用", "吸铁石使用次数");
        }
    }

    /// <summary>
    /// Once the queue is empty, every call returns 44.
    /// </summary>
    private int GetNextId()
    {
        if (loadQueue.Count > 0)
        {
            return loadQueue.Dequeue();
        }
        return 44;
    }

    /// <summary>
    /// Group ids 1, 2 or 8, 3, 4 or 9, 5, 6 or 10, 7 are picked by coin flips, each expanded
    /// through GetSceneGroup, then 31 to 40 and eleven rounds of 41 to 44 are appended, adding 54
    /// fixed ids after the groups.
    /// </summary>
    private void CreateLoadQueue()
    {
        var ids = new List<int>();
        var result = new List<int>();
        for (int i = StartIndex; i < 1; i++)
        {
            // With i at 0 the offset stays 0, and the following increment ends the loop after one
            // pass.
            i *= 10;
            ids.Add(1 + i);
            // Each read of choice draws a new random value, so the three pairs are chosen
            // independently.
            if (choice)
            {
                ids.Add(2 + i);
            }
            else
            {
                ids.Add(8 + i);
            }
            ids.Add(3 + i);
            if (choice)
            {
                ids.Add(4 + i);
            }
            else
            {
                ids.Add(9 + i);
            }
            ids.Add(5 + i);
            if (choice)
            {
                ids.Add(6 + i);
            }
            else
            {
                ids.Add(10 + i);
            }
            ids.Add(7 + i);
        }
        for (int i = 0; i < ids.Count; i++)
        {
            result.AddRange(SceneAssetManager.Instance.GetSceneGroup(SceneData.SceneType.Endless, ids[i], false));
        }
        for (int i = 31; i <= 40; i++)
        {
            result.Add(i);
        }
        // Bounds 0 to 10 inclusive give eleven rounds, 44 entries.
        for (int i = 0; i <= 10; i++)
        {
            for (int j = 41; j <= 44; j++)
            {
                result.Add(j);
            }
        }
        loadQueue = new Queue<int>(result);
    }

    /// <summary>
    /// Draws a new random value on every read, true about half the time.
    /// </summary>
    public bool choice { get { return UnityEngine.Random.value > 0.5f; } }
}
