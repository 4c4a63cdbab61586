/*
 * Respawns the local player after death. The old player and its pets are removed, a landing point
 * near the death position is found, and a new player of a random role is created. Start calls
 * these steps in a fixed order: the grounded flag must be read from the old player before it is
 * destroyed, and the landing search depends on that flag. The landing coroutine shows an effect at
 * the spot for one second, moves the new player there and then sets reviveOK. Update waits for
 * that flag, resumes endless mode with the new player, gives it a shield and removes this
 * component.
 */
using UnityEngine;
using System.Collections;
using GameCommon;

// 复活控制
public class RelayControl : MonoBehaviour 
{
    // 连接玩家对象
    private PlayerBehaviour pb;
    // 玩家死亡地面
    private bool isPlayGrounded = false;
    /// <summary>
    /// Read only during Start, so it must hold the death position before then; the airborne search
    /// may overwrite it with x set to 0.
    /// </summary>
    public Vector3 getDeadPos = Vector3.zero;
    /// <summary>
    /// Spot the new player is moved to, lifted 0.1 above the ray hit when a landing was found.
    /// </summary>
    private Vector3 revivePos = Vector3.zero;
    // 复活完成
    private bool reviveOK = false;

	// Use this for initialization
    private void Start() 
    {
        SetOldPlayer();
        GetSetPosition();
        // SetPlayerPosition was started above but runs only until its one-second wait, so pb is
        // assigned here before the coroutine first uses it.
        SetNewPlayer();
	}

    // Update is called once per frame
    private void Update()
    {
        // Set only at the end of SetPlayerPosition; destroying this component afterwards makes the
        // resume and the shield happen once.
        if (reviveOK)
        {
            // 重置跑步状态
            ((G_EndlessMode)GameFlow.Instance.GetState((long)GameState.GameMode_Endless)).Resume(pb);

            // 添加一个无敌盾
            pb.gameObject.AddComponent<ShieldControl>();

            Destroy(this);
        }
    }

    // 设置新玩家
    private void SetNewPlayer()
    {
        // Integer overload with an exclusive upper bound, so the role is 1, 2 or 3.
        int roleID = Random.Range(1, 4);

        SaveDataManager.RelayRoleID = roleID;

        UIManager.UIEventNotify(UIEventType.ShowSkillTransform, roleID);

        GameObject go = GameFlow.Instance.CreateLocalPlayerByRoleID(roleID);
        pb = go.GetComponent<PlayerBehaviour>();
        pb.gameObject.AddComponent<AudioListener>();
        pb.gameObject.AddComponent<AudioSource>();
        AudioController.Instance.SetAudioSource(pb.gameObject);

        // 复活无敌
        pb.PawnContorl.collider.enabled = false;
        // A pet ID of 0 means the chosen slot has no pet; only the first follow slot is filled.
        int petID = SaveDataManager.getPetIDInPos(SaveDataManager.CurrentChoseButton);
        if (petID != 0)
        {
            pb.FollowPets[0] = GameFlow.Instance.CreatePetByID(petID).GetComponent<PetBehaviour>();
        }

        UIManager.UIEventNotify(UIEventType.ShowSkillTransform, roleID);
    }

    // 销毁旧玩家
    private void SetOldPlayer()
    {
        PlayerBehaviour lastPb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();

        // Captured before the old player is destroyed; GetSetPosition uses it to choose between
        // the death point and a ray search.
        isPlayGrounded = lastPb.PawnContorl.isGrounded;

        // Pets are separate objects, so each one is destroyed on its own; empty slots are skipped.
        for (int i = 0; i < lastPb.FollowPets.Length; i++)
        {
            if (lastPb.FollowPets[i] != null)
                Destroy(lastPb.FollowPets[i].gameObject);
        }

        Destroy(GameFlow.Instance.LocalPlayerObj);

        // 爆炸音效
        AudioController.Instance.Play(SoundID.Revive, false);
    }

    // 获取要设置的位置
    private void GetSetPosition()
    {
        // 水平飞行要找落脚点
        if (isPlayGrounded)
        {
            revivePos = getDeadPos;
            StartCoroutine("SetPlayerPosition");
        }
        else
        {
            bool foundLanding = false;

            // 向下发射射线找落地点，射线起点在正前方，判断可以落脚的物体
            for (int i = 0; i < 2000 / 50; ++i)
            {
                // i / 2 is integer division, so the 40 casts start 300 above the death point at z
                // offsets 0 to 19.
                Vector3 start = getDeadPos + new Vector3(0, 300, i / 2); 
                RaycastHit hit;
                // A hit on the monster or item/trap layer moves on to the next offset rather than
                // casting through it; the first other hit becomes the landing point.
                if (Physics.Raycast(start, Vector3.down, out hit, 1000 * 10f))
                {
                    // 落入的是无用层，继续
                    if (hit.transform.gameObject.layer == (int)ELayerMask.LandMonster ||
                        hit.transform.gameObject.layer == (int)ELayerMask.ItemAndTrap
                        )
                        continue;

                    foundLanding = true;
                    revivePos = hit.point + Vector3.up * 0.1f;
                    StartCoroutine("SetPlayerPosition");
                    break;
                }
            }  
            
            // 正后方没有，落脚点只能改变X
            if (foundLanding)
            {
                return;
            }
            else
            {
                // Second pass keeps y and z but moves to x = 0; 160 casts reach z offsets 0 to 79.
                // If this also finds nothing, the revive stays at that point.
                getDeadPos = new Vector3(0, getDeadPos.y, getDeadPos.z);

                // X坐标固定归0，重新搜索落脚点，正后方
                for (int i = 0; i < 8000 /50; ++i)
                {
                    Vector3 start = getDeadPos + new Vector3(0, 300, i / 2);
                    RaycastHit hit;
                    if (Physics.Raycast(start, Vector3.down, out hit, 1000f * 10f))
                    {
                        if (hit.transform.gameObject.layer == (int)ELayerMask.LandMonster ||
                            hit.transform.gameObject.layer == (int)ELayerMask.ItemAndTrap
                            )
                            continue;

                        foundLanding = true;
                        revivePos = hit.point + Vector3.up * 0.1f;
                        StartCoroutine("SetPlayerPosition");
                        break;
                    }
                }
                if (!foundLanding)
                {
                    revivePos = getDeadPos;
                    StartCoroutine("SetPlayerPosition");
                }
            }
        }
    }

    // 设置玩家位置
    private IEnumerator SetPlayerPosition()
    {
        // Temporary target placed at the revive spot so the follow camera moves there before the
        // player does; it is destroyed after the wait.
        GameObject reviveTrs = new GameObject();
        reviveTrs.transform.position = revivePos;
        reviveTrs.AddComponent<CharacterController>();
        RuntimeGlobalValue.FollowCamera.lookAtTarget = reviveTrs.transform;
        (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = true;

        EffectAssetManager.CreateEffect("effect_fuhuo", revivePos, (o) =>
        {
            // The effect removes itself one second after it is created.
            EffectAssetManager.DestroyEffect(o, 1.0f);
        });

        yield return new WaitForSeconds(1);

        // pb was set by SetNewPlayer during Start, before this one-second wait ended.
        pb.transform.position = revivePos;
        pb.gameObject.AddComponent<FullScreenCoinControl>();
        Destroy(reviveTrs);
        (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;

        pb.transform.gameObject.GetComponent<CharacterController>().enabled = true;

        // One frame passes with the controller enabled before Update may resume the run.
        yield return null;

        reviveOK = true;
    }

}
