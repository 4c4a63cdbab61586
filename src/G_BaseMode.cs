/*
 * Base game-flow state for the play modes: it keeps per-run start position and distance values,
 * runs Enter and Exit as coroutines on the owning GameFlow, and resolves the player's contacts
 * with scene items. Collision callbacks are split by item type: OnGetPoint handles coins and
 * boxes, OnMeetTrap handles traps and monsters, OnTriggerSomething handles jump pads, walls,
 * ropes, travel and area changes, and OnGetItem handles pickups. This class never assigns pb, so a
 * derived Enter must set it before any item is touched. The invincible flag, set during body
 * travel, changes how OnMeetTrap resolves each contact.
 */
using System.Collections;
using UnityEngine;

public class G_BaseMode : FSMState<GameFlow>
{
	/// <summary>
	/// Static, so every mode instance shares it; OnGetPoint sets it from the box's modelId before
	/// spawning the box effect.
	/// </summary>
	public static string boxEffectName;
	public static string boxModelName;
	/// <summary>
	/// Where the player is placed when a mode begins; Reset zeroes it and derived Reset overrides
	/// may pick another point.
	/// </summary>
	protected Vector3 startPos = Vector3.zero;

	/// <summary>
	/// Length of level laid out so far, zeroed by Reset and grown by derived modes as scene
	/// segments load.
	/// </summary>
	public float totalDistance;

	/// <summary>
	/// Distance the player has moved in this mode, compared with totalDistance by derived modes to
	/// decide when to load more level.
	/// </summary>
	public float overrunDistance;

	/// <summary>
	/// While true, OnMeetTrap knocks hazards away instead of killing the player, except for
	/// Task_Level_Up.
	/// </summary>
	public bool invincible;

	protected PlayerBehaviour pb;

	/// <summary>
	/// Reset is virtual, so this call runs a derived override before the derived constructor body
	/// executes.
	/// </summary>
	public G_BaseMode(long id) : base(id)
	{
		this.Reset();
	}

	public Vector3 StartPosition
	{
		get
		{
			return this.startPos;
		}
		set
		{
			this.startPos = value;
		}
	}

	public virtual void Reset()
	{
		this.startPos = Vector3.zero;
		this.totalDistance = 0f;
		this.overrunDistance = 0f;
	}

	/// <summary>
	/// Work is done in a coroutine so a subclass can spread its transition over several frames.
	/// </summary>
	public override void Enter(GameFlow owner)
	{
		owner.StartCoroutine(this.OnEnterTransition(owner));
	}

	public override void Run(GameFlow owner)
	{
	}

	public override void Exit(GameFlow owner)
	{
		owner.StartCoroutine(this.OnExitTransition(owner));
	}

	/// <summary>
	/// Default transitions just wait one frame.
	/// </summary>
	public virtual IEnumerator OnEnterTransition(GameFlow owner)
	{
		yield return null;
	}

	public virtual IEnumerator OnExitTransition(GameFlow owner)
	{
		yield return null;
	}

	/// <summary>
	/// Works in three passes: the switch updates the turn's coin tallies and plays a sound, the
	/// next block picks a pickup effect, and the last block reports score and destroys the item.
	/// Each pass reads the same item type, so their order only matters for the score read in the
	/// last pass, which comes after the tallies change.
	/// </summary>
	public void OnGetPoint(ScenceInteractItem item)
	{
		switch (item.InnerData.type)
		{
		case GameCommon.InteractItemType.Coin_Copper:
			GameFlow.Instance.OneTurnData.copperCoins++;
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Copper, false);
			break;
		case GameCommon.InteractItemType.Coin_Silver:
			GameFlow.Instance.OneTurnData.silverCoins++;
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Silver, false);
			break;
		case GameCommon.InteractItemType.Coin_Gold:
			GameFlow.Instance.OneTurnData.AddCoin(1);
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Gold, false);
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectCoin, 1);
			break;
		// Group pickups add several coins at once: a copper group adds 4 copper and a silver group
		// adds 2 silver, so a counter at 10 becomes 14 or 12.
		case GameCommon.InteractItemType.Coin_Group_Copper:
			GameFlow.Instance.OneTurnData.copperCoins += 4;
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Gold, false);
			break;
		case GameCommon.InteractItemType.Coin_Group_Silver:
			GameFlow.Instance.OneTurnData.silverCoins += 2;
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Gold, false);
			break;
		case GameCommon.InteractItemType.Coin_Group_Gold:
			GameFlow.Instance.OneTurnData.AddCoin(1);
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Gold, false);
			break;
		case GameCommon.InteractItemType.Coin_Double_Gold:
			GameFlow.Instance.OneTurnData.AddCoin(2);
			AudioController.Instance.Play(GameCommon.SoundID.Coin_Gold, false);
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectCoin, 1);
			break;
		// The box model name depends on modelId 0, 1 or 2.
		case GameCommon.InteractItemType.Box:
			if (item.InnerData.modelId == 0)
			{
				G_BaseMode.boxModelName = "TreasureBox_Energy_hong";
			}
			else if (item.InnerData.modelId == 1)
			{
				G_BaseMode.boxModelName = "TreasureBox_Energy_lan";
			}
			else if (item.InnerData.modelId == 2)
			{
				G_BaseMode.boxModelName = "TreasureBox_Energy_zi";
			}
			Vector3 position = item.transform.position;
			// The model is raised 0.5 and pushed 1.5 forward from the box, so a box at (2, 0, 10)
			// spawns it at (2, 0.5, 11.5).
			Vector3 effectPosition = new Vector3(position.x, position.y + 0.5f, position.z + 1.5f);
			// The callback is empty, so no timed DestroyEffect is scheduled for this model, unlike
			// the 0.5 s effects below.
			EffectAssetManager.CreateEffect(G_BaseMode.boxModelName, effectPosition, delegate(GameObject o)
			{
			});
			break;
		default:
			AudioController.Instance.Play(GameCommon.SoundID.Eat_Item, false);
			break;
		}
		// Boxes get a modelId-specific burst effect; every other type gets the shared coin effect,
		// and both are removed after 0.5 s.
		if (item.InnerData.type == GameCommon.InteractItemType.Box)
		{
			if (item.InnerData.modelId == 0)
			{
				G_BaseMode.boxEffectName = "res_04_baoxiang_hong";
			}
			else if (item.InnerData.modelId == 1)
			{
				G_BaseMode.boxEffectName = "res_04_baoxiang_lan";
			}
			else if (item.InnerData.modelId == 2)
			{
				G_BaseMode.boxEffectName = "res_04_baoxiang_zi";
			}
			EffectAssetManager.CreateEffect(G_BaseMode.boxEffectName, item.transform.position, delegate(GameObject o)
			{
				EffectAssetManager.DestroyEffect(o, 0.5f);
			});
		}
		else
		{
			EffectAssetManager.CreateEffect("paoku_eat_jinbi_effect_01_all", item.transform.position, delegate(GameObject o)
			{
				EffectAssetManager.DestroyEffect(o, 0.5f);
			});
		}
		// Only the six listed coin kinds report score and go through EatCoin; Coin_Double_Gold,
		// boxes and other types are just destroyed.
		if (item.InnerData.type == GameCommon.InteractItemType.Coin_Copper || item.InnerData.type == GameCommon.InteractItemType.Coin_Silver || item.InnerData.type == GameCommon.InteractItemType.Coin_Gold || item.InnerData.type == GameCommon.InteractItemType.Coin_Group_Copper || item.InnerData.type == GameCommon.InteractItemType.Coin_Group_Silver || item.InnerData.type == GameCommon.InteractItemType.Coin_Group_Gold)
		{
			// The score is read after the tallies above have been updated.
			int score = RewardAssetManager.Instance.CurrentScore();
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Score, score);
			this.pb.EatCoin(item, score);
			UnityEngine.Object.Destroy(item.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Stomping a monster: switches the player to state 4, counts the kill, flies the monster off,
	/// spawns a gold coin at its spot that flies to the player over 0.1, then reports the new score
	/// to the UI and tasks.
	/// </summary>
	private void OnTreadMonster(ScenceInteractItem item)
	{
		this.pb.SetState(4L);
		GameFlow.Instance.OneTurnData.monsters++;
		PathMoveControl.FlyOff(item.gameObject, true);
		ScenceInteractItem scenceInteractItem = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.Coin_Gold, item.gameObject.transform.position, -1);
		scenceInteractItem.gameObject.AddComponent<FlyObjControl>().FlyCoinMove(this.pb.gameObject.transform, 0.1f);
		GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Monster, 1);
		int score = RewardAssetManager.Instance.CurrentScore();
		UIManager.UIEventNotify(UIEventType.ShowPoints, score);
		GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Score, score);
	}

	public void OnMeetTrap(ScenceInteractItem item)
	{
		// Unity's bool conversion treats a destroyed PlayerBehaviour as false, so contacts are
		// ignored once the player object is gone.
		if (!this.pb)
		{
			return;
		}
		if (this.invincible)
		{
			// While invincible only Task_Level_Up kills; every other type is flown off, stomped,
			// or used as a bounce.
			if (item.InnerData.type == GameCommon.InteractItemType.Task_Level_Up)
			{
				this.pb.Dead();
			}
			else if (item.InnerData.type == GameCommon.InteractItemType.Trap_Flower)
			{
				PathMoveControl.FlyOff(item.gameObject, false);
			}
			else if (item.InnerData.type == GameCommon.InteractItemType.Monster_NiuHead || item.InnerData.type == GameCommon.InteractItemType.Monster_Vegatable)
			{
				if (item.touchSide == ScenceInteractItem.TouchSide.Up)
				{
					this.OnTreadMonster(item);
				}
				else
				{
					PathMoveControl.FlyOff(item.gameObject, true);
				}
			}
			else if (item.InnerData.type == GameCommon.InteractItemType.Monster_MiFeng)
			{
				EffectAssetManager.CreateEffect("organ_03_tanhuang_effect", this.pb.transform.position, delegate(GameObject o)
				{
					EffectAssetManager.DestroyEffect(o, 1f);
				});
				GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Goldbomb, 1);
				this.pb.SetState(4L);
				PathMoveControl.FlyOff(item.gameObject, true);
			}
			else
			{
				PathMoveControl.FlyOff(item.gameObject, true);
			}
			return;
		}
		// Ground monsters can be stomped from above; a touch from any other side kills.
		if (item.InnerData.type == GameCommon.InteractItemType.Monster_NiuHead || item.InnerData.type == GameCommon.InteractItemType.Monster_Vegatable)
		{
			if (item.touchSide == ScenceInteractItem.TouchSide.Up)
			{
				this.OnTreadMonster(item);
			}
			else
			{
				this.pb.Dead();
			}
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Trap_Reel_Gun || item.InnerData.type == GameCommon.InteractItemType.Trap_Reel_Saw || item.InnerData.type == GameCommon.InteractItemType.Trap_Coastal_Obstacle || item.InnerData.type == GameCommon.InteractItemType.Trap_Thorn)
		{
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Dead, 1);
			this.pb.Dead();
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Monster_MiFeng)
		{
			// A touch from any side but below bounces with state 4; from below the effect is
			// raised 0.3 and the player enters state 13.
			if (item.touchSide != ScenceInteractItem.TouchSide.Down)
			{
				EffectAssetManager.CreateEffect("organ_03_tanhuang_effect", this.pb.transform.position, delegate(GameObject o)
				{
					EffectAssetManager.DestroyEffect(o, 1f);
				});
				GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Goldbomb, 1);
				this.pb.SetState(4L);
			}
			else
			{
				EffectAssetManager.CreateEffect("organ_03_tanhuang_effect", this.pb.transform.position + Vector3.up * 0.3f, delegate(GameObject o)
				{
					EffectAssetManager.DestroyEffect(o, 1f);
				});
				GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Goldbomb, 1);
				this.pb.SetState(13L);
			}
			PathMoveControl.FlyOff(item.gameObject, true);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Trap_Random_Obstacle)
		{
			// The obstacle is replaced by a random item at its spot, which gets RandomBlockControl
			// when one is created.
			ScenceInteractItem randomItem = ScenceInteractObjectManager.Instance.CreateRandomItem(item.gameObject.transform.position);
			if (randomItem != null)
			{
				randomItem.gameObject.AddComponent<RandomBlockControl>();
			}
			EffectAssetManager.CreateEffect("organ_03_tanhuang_effect", this.pb.transform.position + Vector3.up * 0.1f, delegate(GameObject o)
			{
				EffectAssetManager.DestroyEffect(o, 1f);
			});
			this.pb.SetState(13L);
			PathMoveControl.FlyOff(item.gameObject, true);
		}
		else
		{
			this.pb.Dead();
		}
	}

	public void OnTriggerSomething(ScenceInteractItem item)
	{
		if (!this.pb)
		{
			return;
		}
		// While the player is in the Props state, triggers are ignored.
		if (this.pb.CurrentState == (long)UnitState.Props)
		{
			return;
		}
		if (item.InnerData.type == GameCommon.InteractItemType.Parkour_HighJump)
		{
			EffectAssetManager.CreateEffect("organ_03_tanhuang_effect", this.pb.transform.position, delegate(GameObject o)
			{
				o.transform.rotation = item.transform.rotation;
				EffectAssetManager.DestroyEffect(o, 1f);
			});
			Animation anim = Helper.GetComponentInChildren<Animation>(item.gameObject, false);
			if (anim)
			{
				anim.Play();
			}
			// Without move parameters the pad falls back to state 2.
			GameCommon.IIParam_Move jumpParam = item.InnerData.GetParam<GameCommon.IIParam_Move>();
			if (jumpParam != null)
			{
				(this.pb.GetState(8L) as P_JumpFlyState).jumpTime = jumpParam.costTime;
				this.pb.SetState(8L);
				this.pb.gameObject.AddComponent<PathMoveControl>().MoveWorldBySpeed(22f, Helper.ToWorldPoints(item.transform, Helper.ToUnityVector3List(jumpParam.points)), delegate()
				{
					this.pb.SetState(12L);
				}, false);
			}
			else
			{
				this.pb.SetState(2L);
			}
			AudioController.Instance.Play(GameCommon.SoundID.Parkour_HighJump, false);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Task_InBody_Travel)
		{
			// Body travel makes the player invincible until the travel path ends.
			this.invincible = true;
			GameCommon.IIParam_Move travelParam = item.InnerData.GetParam<GameCommon.IIParam_Move>();
			if (travelParam != null)
			{
				this.pb.gameObject.AddComponent<TransformFlyControl>().MoveInWorldSpace(travelParam.costTime, Helper.ToWorldPoints(item.transform, Helper.ToUnityVector3List(travelParam.points)), delegate()
				{
					this.invincible = false;
				});
			}
			UnityEngine.Object.Destroy(item.gameObject);
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Travel_Body, 1);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Parkour_Wall)
		{
			this.pb.gameObject.AddComponent<ClimbingWallControl>().Begin(item);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Parkour_Rope)
		{
			GameCommon.IIParam_Move ropeParam = item.InnerData.GetParam<GameCommon.IIParam_Move>();
			// The GetComponent check stops a second ChainControl being added while one is already
			// on the player.
			if (ropeParam != null && this.pb.gameObject.GetComponent<ChainControl>() == null)
			{
				this.pb.gameObject.AddComponent<ChainControl>().Begin(Helper.ToWorldPoints(item.transform, Helper.ToUnityVector3List(ropeParam.points)));
			}
			AudioController.Instance.Play(GameCommon.SoundID.Parkour_Rope, false);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Task_Count)
		{
			// Relay or ghost players don't start the transport or count the task.
			if (this.pb.RelayOrGhostState)
			{
				return;
			}
			item.GetComponent<TransportControl>().InitTransport();
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Han_Man, 1);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Task_Interactive)
		{
			// The item is destroyed before the relay check, so it disappears even when nothing is
			// reported.
			UnityEngine.Object.Destroy(item.gameObject);
			if (this.pb.RelayOrGhostState)
			{
				return;
			}
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Han_Life, 1);
			AudioController.Instance.Play(GameCommon.SoundID.Interactive_Toll, false);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Task_AreaChange)
		{
			// Swaps the skybox, starts an ambient loop picked by the first matching substring of
			// the scene's ResName, then makes this root current and broadcasts its name; a name
			// matching none keeps the current ambience.
			if (RuntimeGlobalValue.FollowCameraObj != null)
			{
				RuntimeGlobalValue.FollowCameraObj.GetComponent<Skybox>().material = item.sRoot.SkyMaterial;
			}
			if (item.sRoot.ResName.Contains("xihuadu"))
			{
				AudioController.Instance.Play(GameCommon.SoundID.Env_Village, true);
			}
			else if (item.sRoot.ResName.Contains("haibian"))
			{
				AudioController.Instance.Play(GameCommon.SoundID.Env_Village, true);
			}
			else if (item.sRoot.ResName.Contains("shanlin"))
			{
				AudioController.Instance.Play(GameCommon.SoundID.Env_Mine, true);
			}
			SceneAssetManager.Instance.SceneRootNow = item.sRoot;
			GlobalEvent.Instance.Notify("Enter_New_Scene", item.sRoot.ResName);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Eat_LockCamera)
		{
			RuntimeGlobalValue.FollowCameraObj.AddComponent<CameraControl>().Begin(item);
		}
	}

	/// <summary>
	/// The pickup effect plays for every type before branching; only the matching branch adds its
	/// control component and destroys the item.
	/// </summary>
	public void OnGetItem(ScenceInteractItem item)
	{
		EffectAssetManager.CreateEffect("paoku_eat_daoju_effect_01", item.transform.position, delegate(GameObject o)
		{
			EffectAssetManager.DestroyEffect(o, 1f);
		});
		if (item.InnerData.type == GameCommon.InteractItemType.Eat_Magnet)
		{
			UIManager.UIEventNotify(UIEventType.ShowGameTip, new object[]
			{
				"Magnet"
			});
			this.pb.gameObject.AddComponent<MagnetControl>();
			UnityEngine.Object.Destroy(item.gameObject);
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Eat_Magnet, 1);
		}
		if (item.InnerData.type == GameCommon.InteractItemType.Eat_EnergyDetect)
		{
			this.pb.gameObject.AddComponent<EnergyDetectControl>();
			UnityEngine.Object.Destroy(item.gameObject);
		}
		if (item.InnerData.type == GameCommon.InteractItemType.Eat_Shield_Small)
		{
			UIManager.UIEventNotify(UIEventType.ShowGameTip, new object[]
			{
				"Shield"
			});
			this.pb.gameObject.AddComponent<ShieldControl>().ControlType = GameCommon.InteractItemType.Eat_Shield_Small;
			UnityEngine.Object.Destroy(item.gameObject);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Eat_Shield_Big)
		{
			this.pb.gameObject.AddComponent<ShieldControl>().ControlType = GameCommon.InteractItemType.Eat_Shield_Big;
			GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.Task_Something_Back, 1);
			UnityEngine.Object.Destroy(item.gameObject);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Eat_Speed || item.InnerData.type == GameCommon.InteractItemType.Eat_Speed_Lump)
		{
			UnityEngine.Object.Destroy(item.gameObject);
			// In state 14 the boost is temporary: the travel speed gains 12 and loses it after 1
			// s, so 20 becomes 32 and then 20 again; two pickups within a second stack to 44, and
			// each timer takes back its own 12.
			if (this.pb.CurrentState == 14L)
			{
				P_TravelTimeState travelState = this.pb.GetState(14L) as P_TravelTimeState;
				travelState.speed += 12f;
				RuntimeGlobalValue.FollowCamera.targetTurboMode = true;
				CustomerUpdateMono.Instance.SetTimer(1f, delegate()
				{
					travelState.speed -= 12f;
					RuntimeGlobalValue.FollowCamera.targetTurboMode = false;
				});
			}
			else
			{
				// simpleData is parsed as a float, so non-numeric text makes float.Parse throw; a
				// value of 0 falls back to a speed of 4.
				float speed = float.Parse(item.InnerData.simpleData.ToString());
				speed = ((speed != 0f) ? speed : 4f);
				this.pb.PawnContorl.MoveDefault(speed);
				UIManager.UIEventNotify(UIEventType.ShowLogoEffect, new object[]
				{
					"加速前进"
				});
			}
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Eat_Coin_XXL)
		{
			this.pb.gameObject.AddComponent<FullScreenCoinControl>();
			UnityEngine.Object.Destroy(item.gameObject);
		}
		else if (item.InnerData.type == GameCommon.InteractItemType.Eat_Energy_XXL)
		{
			UIManager.UIEventNotify(UIEventType.ShowGameTip, new object[]
			{
				"EnergyUp"
			});
			this.pb.gameObject.AddComponent<EnergyUpControl>();
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Leaving a trigger has no effect in this mode.
	/// </summary>
	public void OutTriggerSomething(ScenceInteractItem item)
	{
	}
}
