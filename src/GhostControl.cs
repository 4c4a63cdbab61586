/*
 * Runs a timed ghost revival for the local player. Start plays a sound and lengthens existTime by
 * a value from RoleAssetmanager. It records whether the player is grounded, picks a revive point
 * in GetSetPosition and sets RelayOrGhostState. SetPlayerPosition points the follow camera at a
 * temporary object at that point and plays an effect. A second later it moves the player there and
 * makes the endless mode invincible. It also applies the ghost material, adds a
 * FullScreenCoinControl and resumes play. From then on Update counts time, and once existTime is
 * passed it clears invincibility and calls Dead. OnDestroy restores the saved materials and clears
 * the ghost flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

/// <summary>
/// 呆萌熊鬼魂控制器
/// </summary>
public class GhostControl : MonoBehaviour
{
    private float existTime = 10f;
    private float time = 0;
    private List<Material> playerMaterial = null;
    private Material changeTarget = null;
    /// <summary>
    /// Must be set before Start runs, since GetSetPosition reads it there; the fallback search may
    /// overwrite its x.
    /// </summary>
    public Vector3 getDeadPos = Vector3.zero;
    private Vector3 revivePos = Vector3.zero;
    private PlayerBehaviour pb;
    private bool isPlayGrounded = false;
    /// <summary>
    /// Stays false until the player has been moved to the revive point, so the ghost timer only
    /// starts after that.
    /// </summary>
    private bool reviveOK = false;

    void Start()
    {
        playerMaterial = new List<Material>();
        AudioController.Instance.Play(SoundID.RoleDead, false);
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        // Example: if the call returns 2, the ghost lasts 12 seconds once revival completes.
        existTime += RoleAssetmanager.Instance.GetGhostDrugPro();
        isPlayGrounded = pb.PawnContorl.isGrounded ;
        GetSetPosition();
        pb.RelayOrGhostState = true;
    }

    void Update()
    {
        if (!reviveOK)
        {
            return;
        }
        time += Time.deltaTime;
        if (time > existTime)
        {
            (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = false;
            // Destroy then triggers OnDestroy, which puts the player's original materials back.
            pb.Dead();
            Destroy(this);
        }
    }

    /// <summary>
    /// Mode 0 records each renderer's original materials in order into playerMaterial and replaces
    /// them with ghost_mat, giving multi-slot renderers exactly two slots. Any other value writes
    /// the recorded materials back from that list.
    /// </summary>
    void ChangeMaterial(int changeType = 0)//0是变换材质，1是还原材质
    {
        if (changeType == 0)
        {
            changeTarget = AssetLoader.Instance.LoadMaterial("ghost_mat", "Prefabs/");
            if (GameFlow.Instance.LocalPlayerObj)
            
            {
                SkinnedMeshRenderer[] ss = GameFlow.Instance.LocalPlayerObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < ss.Length; i ++)
                {
                    if (ss[i].sharedMaterials.Length > 1)
                    {
                        for (int j=0;j<ss[i].renderer.materials.Length;j++)
                        {
                            playerMaterial.Add(ss[i].sharedMaterials[j]);
                        }
                        ss[i].sharedMaterials = new Material[2] { changeTarget, changeTarget };
                    }
                    else
                    {
                        playerMaterial.Add(ss[i].sharedMaterial);
                        ss[i].sharedMaterial = changeTarget;
                    }
                }
            }
            
        }
        else
        {
            int addNum=0;
            SkinnedMeshRenderer[] ss = GameFlow.Instance.LocalPlayerObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (playerMaterial != null && playerMaterial.Count > 0 && ss!= null)
            {
                for (int i = 0; i < ss.Length; i++)
                 {
                     if (ss[i].sharedMaterials.Length > 1)
                     {
                         // addNum skips the extra entries used by two-slot renderers, keeping i +
                         // addNum aligned with the saved order. Example: slot counts 2, 1, 2 saved
                         // as [a,b,c,d,e]; i=0 takes a,b and addNum becomes 1; i=1 takes index 2
                         // (c); i=2 takes indices 3 and 4 (d,e).
                         ss[i].sharedMaterials = new Material[2] { playerMaterial[i + addNum], playerMaterial[i + addNum + 1] };
                         addNum += ss[i].sharedMaterials.Length - 1;
                     }
                     else
                     {
                         ss[i].renderer.material = playerMaterial[i + addNum];
                     }
                 }
             }
        }
    }

    /// <summary>
    /// A grounded player revives at the death point. Otherwise rays are cast down from 300 units
    /// above, stepping forward in z, and the first hit not on the ItemAndTrap or LandMonster layers
    /// is used.
    /// </summary>
    void GetSetPosition()
    {
        bool ok = false;
        if (isPlayGrounded)
        {
            revivePos = getDeadPos;
            StartCoroutine("SetPlayerPosition");
        }
        else
        {
            ok = false;
            // i / 2 is integer division, so the z offsets run 0,0,1,1,…,19,19 and each ray is cast
            // twice.
            for (int i = 0; i < 40; i++)
            {
                Vector3 newTranslate = getDeadPos + new Vector3(0, 300, i / 2);
                RaycastHit myhit;
                if (Physics.Raycast(newTranslate, Vector3.down, out myhit, 10000))
                {
                    if (myhit.transform.gameObject.layer == (int)ELayerMask.ItemAndTrap || myhit.transform.gameObject.layer == (int)ELayerMask.LandMonster)
                    {
                        // A hit on an item, trap or land monster moves on to the next offset; the
                        // ray is not continued past that collider.
                        continue;
                    }
                    ok = true;
                    revivePos = myhit.point;
                    StartCoroutine("SetPlayerPosition");
                    break;
                }
            }
            if (ok)
            {
                return;
            }
            // Falls back to x = 0 and searches further forward, up to 49 units; with nothing found
            // the revive stays at that point.
            getDeadPos = new Vector3(0,getDeadPos.y,getDeadPos.z);
            for (int i = 0; i < 100; i++)
            {
                Vector3 newTranslate = getDeadPos + new Vector3(0, 300, i/2);
                RaycastHit myhit;
                if (Physics.Raycast(newTranslate, Vector3.down, out myhit, 10000))
                {
                    if (myhit.transform.gameObject.layer == (int)ELayerMask.ItemAndTrap || myhit.transform.gameObject.layer == (int)ELayerMask.LandMonster)
                    {
                        continue;
                    }
                    ok = true;
                    revivePos = myhit.point;
                    StartCoroutine("SetPlayerPosition");
                    break;
                }
            }
            if (!ok)
            {
                revivePos = getDeadPos;
                StartCoroutine("SetPlayerPosition");
            }
        }
    }

    IEnumerator SetPlayerPosition()
    {
        // The temporary object gives the camera a target at the revive point during the one-second
        // wait and is destroyed once the player has been moved.
        GameObject reviveTrs = new GameObject();
        reviveTrs.transform.position = revivePos;
        reviveTrs.AddComponent<CharacterController>();
        RuntimeGlobalValue.FollowCamera.lookAtTarget = reviveTrs.transform;
        EffectAssetManager.CreateEffect("effect_fuhuo", revivePos, (GameObject o) =>
            {
                EffectAssetManager.DestroyEffect(o, 1f);
            });
        yield return new WaitForSeconds(1f);
        pb.transform.position = revivePos;
        (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = true;
        ChangeMaterial(0);
        // Added to the player, so the coin pull is centered on the player's position.
        pb.gameObject.AddComponent<FullScreenCoinControl>();
        Destroy(reviveTrs);
        pb.gameObject.transform.GetComponent<CharacterController>().enabled = true;
        reviveOK = true;
        (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).Resume(pb);
    }

    void OnDestroy()
    {
        // Runs on any destroy; before ChangeMaterial(0) stored the materials there is nothing to
        // restore.
        ChangeMaterial(1);
        pb.RelayOrGhostState = false;
    }
}
