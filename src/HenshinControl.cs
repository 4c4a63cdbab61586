/*
 * Plays a timed transformation of the local player inside one Start coroutine. It enters state 6
 * with a transform animation. After 0.6 seconds it spawns an effect, and 0.2 seconds later it
 * swaps in the transformed model. After another 1.92 seconds the player runs while invincible for
 * 15 seconds. An effect then plays, the normal model and run state return, invincibility is
 * cleared and the component removes itself.
 */
using UnityEngine;
using System.Collections;

public class HenshinControl : MonoBehaviour
{
    IEnumerator Start()
    {
        PlayerBehaviour pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        pb.SetState(6);
        pb.AnimStats.TransformAnimation(1f);
        yield return new WaitForSeconds(0.6f);
        EffectAssetManager.CreateEffect("bbt_bs_an01_all", pb.transform.position, (GameObject o) =>
            {
                Destroy(o, 2.5f);
            });
        yield return new WaitForSeconds(0.2f);
        pb.ChangePlayerModel("role_xx_rabbit_bianshen");
        pb.AnimStats.TransformAnimation(0.4f);
        yield return new WaitForSeconds(1.92f);
        pb.SetState((long)PlayerStateMachine.State.Run);
        (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = true;
        // The whole sequence lasts about 17.7 seconds from Start.
        yield return new WaitForSeconds(15);
        EffectAssetManager.CreateEffect("bbt_bs_xiaoshi_all", pb.transform, (GameObject o) =>
            {
                EffectAssetManager.DestroyEffect(o, 1f);
            });
        pb.ChangePlayerModel("role_xx_rabbit");
        pb.SetState((long)PlayerStateMachine.State.Run);
        (GameFlow.Instance.GetState((long)GameState.GameMode_Endless) as G_EndlessMode).invincible = false;
        Destroy(this);
    }
}
