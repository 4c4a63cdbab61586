/*
 * Boss mode: on entry it shows a splash screen, loads the boss scene group high above the origin,
 * and once loading is done places the player, spawns the boss, arranges pets and sets the boss
 * camera. Each frame Run streams more level when the player nears the end of what has loaded, and
 * it returns to endless mode when the boss dies or the time limit runs out. Exit removes the boss
 * and clears the boss scenes and the load callback.
 */
using System.Collections;
using UnityEngine;

public class G_BossMode : G_BaseMode
{
	private bool posOk;

	private bool checking;

	public float exitTime = 15f;

	public G_BossMode(long id) : base(id)
	{
	}

	public override void Reset()
	{
		base.Reset();
		// Matches the height of the first loaded segment, so the player starts on it.
		this.startPos = Vector3.up * 3000f;
		this.posOk = false;
		this.checking = false;
		this.totalDistance = 0f;
		this.exitTime = 15f;
	}

	public override void Enter(GameFlow owner)
	{
		base.Enter(owner);
		UIManager.Instance.ShowUI("UI_SplashScreen", true);
		this.Reset();
		this.pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
		// Each loaded segment adds its length; past 60 Run begins checking distance, and only the
		// first segment is moved up to 3000.
		SceneAssetManager.Instance.OnSceneReady = delegate(SceneRoot root)
		{
			this.totalDistance += root.Length;
			if (this.totalDistance > 60f)
			{
				this.checking = true;
			}
			if (!this.posOk)
			{
				this.posOk = true;
				root.transform.position = Vector3.up * 3000f;
			}
		};
		SceneAssetManager.Instance.LoadSceneGroup(GameCommon.SceneData.SceneType.Boss, delegate()
		{
			this.OnBegin(owner);
			UIManager.Instance.CloseUI("UI_SplashScreen", false);
		}, -1);
	}

	private void OnBegin(GameFlow owner)
	{
		this.pb.gameObject.transform.localScale = Vector3.one;
		this.pb.transform.position = this.startPos;
		this.pb.FightingBoss = owner.CreateBoss(0, null).GetComponent<BossBehaviour>();
		if (this.pb.FollowPets != null)
		{
			// Pets 0 to 3 get fixed offsets behind the player; any further pet reuses pet 0's
			// offset.
			for (int i = 0; i < this.pb.FollowPets.Length; i++)
			{
				PetBehaviour petBehaviour = this.pb.FollowPets[i];
				if (petBehaviour != null)
				{
					Vector3 relativePos;
					switch (i)
					{
					case 0:
						relativePos = new Vector3(0f, 1f, -0.5f);
						break;
					case 1:
						relativePos = new Vector3(0f, 1.4f, -0.5f);
						break;
					case 2:
						relativePos = new Vector3(0f, 1f, -0.8f);
						break;
					case 3:
						relativePos = new Vector3(0f, 1.4f, -0.8f);
						break;
					default:
						relativePos = new Vector3(0f, 1f, -0.5f);
						break;
					}
					petBehaviour.SetFollow(this.pb, relativePos, 0f);
				}
			}
		}
		FollowCameraBase.SetCamera_Boss(this.pb.transform);
		this.pb.PawnContorl.OnMoveDelta = delegate(Vector3 v)
		{
			this.overrunDistance += v.magnitude;
			UIManager.UIEventNotify(UIEventType.ShowDisctance, this.overrunDistance);
		};
		AudioController.Instance.Play(GameCommon.SoundID.Boss_Entry, true);
	}

	public override void Run(GameFlow owner)
	{
		base.Run(owner);
		this.exitTime -= Time.deltaTime;
		// With 80 loaded, loading starts once overrunDistance passes 20, since |21 − 80| < 60;
		// when more than two boss scenes are cached, the oldest one is dropped.
		if (this.checking && Mathf.Abs(this.overrunDistance - this.totalDistance) < 60f)
		{
			this.checking = false;
			if (SceneAssetManager.Instance.GetCacheCount(GameCommon.SceneData.SceneType.Boss) > 2)
			{
				SceneAssetManager.Instance.RemoveCache(GameCommon.SceneData.SceneType.Boss, 0);
			}
			SceneAssetManager.Instance.LoadSceneAuto(-1);
		}
		if (!this.pb.FightingBoss)
		{
			return;
		}
		// Stays in this mode while the boss lives and exitTime, starting at 15 s, hasn't gone
		// below zero.
		if (this.pb.FightingBoss.State != BossBehaviour.eBossState.Death && this.exitTime >= 0f)
		{
			return;
		}
		owner.SetState(StateID.G_Endless);
	}

	public override void Exit(GameFlow owner)
	{
		base.Exit(owner);
		if (this.pb.FightingBoss)
		{
			this.pb.FightingBoss.RemoveBoss(this.pb);
		}
		SceneAssetManager.Instance.OnSceneReady = null;
		SceneAssetManager.Instance.Clear(GameCommon.SceneData.SceneType.Boss);
	}

	/// <summary>
	/// Shows the splash for one frame, then closes it.
	/// </summary>
	public override IEnumerator OnExitTransition(GameFlow owner)
	{
		UIManager.Instance.ShowUI("UI_SplashScreen", false);
		yield return null;
		UIManager.Instance.CloseUI("UI_SplashScreen", false);
	}
}
