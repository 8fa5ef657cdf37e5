/*
 * Runs the siege battle code through whole scenarios: troops marching, attacking, surrounding
 * targets and dying, pooled bullets, animator- and bake-driven soldiers, clip events and the
 * battle camera. Every test starts with NewBattle, which builds a fresh world, stops the worker
 * thread, resets static battle switches and hooks, and starts the update driver. Anything a test
 * sets on those statics must come after NewBattle. Tests that give a troop a Lua table or load Lua
 * data start Lua first and destroy it in a finally block. Time moves only through
 * EngineLoop.Frame, Run and RunUntil, so each check follows the frames it needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using GameFrameWork;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SiegeTests
	{
		internal static GameUpdateDriver NewBattle()
		{
			Engine.NewWorld();
			ThreadMonoBehavior.DestroyThread();
			SiegeBattleData.isBattling = false;
			// Ranges below are in grids; with a grid of 1 they equal world units, so 0.5 to 1 grid
			// is 0.5 to 1 along z.
			SiegeBattleData.gridSizeY = 1;
			// These are static hooks, so a value set by one test would otherwise carry into the
			// next.
			SiegeTroopBase.onClientSimulateSearchTarget = null;
			SiegeArmyBehaviorBase.isPriorAttack = null;
			return GameUpdateDriver.Start();
		}

		internal static T Troop<T>(string name, Vector3 pos) where T : SiegeTroopBase
		{
			T troop = new GameObject(name).AddComponent<T>();
			// The 20 is the starting hp: the hp test reads 18 after 2 damage.
			troop.Init(pos, true, 20);
			return troop;
		}

		// A GPU-skinned soldier put in the troop as Lua does it.
		static SiegeArmyBehavior Soldier(SiegeTroopBase troop, Vector3 offset)
		{
			GameObject go = new GameObject("soldier");
			go.transform.position = troop.transform.position + offset;
			new GameObject("body", typeof(GPUSkinningPlayerMono)).transform.parent = go.transform;
			SiegeArmyBehavior soldier = go.AddComponent<SiegeArmyBehavior>();
			// The soldier joins armyList before InitTroop, in the same order the Lua script uses.
			troop.armyList.Add(soldier);
			soldier.InitTroop(troop, offset);
			return soldier;
		}

		/// <summary>
		/// Reads the name of the clip the soldier's GPU-skinned body is playing.
		/// </summary>
		static string Clip(Component soldier)
		{
			return soldier.GetComponentInChildren<GPUSkinningPlayerMono>().Player.PlayingClipName;
		}

		static SkinnedMeshRenderer Skin(GameObject unit)
		{
			SkinnedMeshRenderer skin = new GameObject("skin").AddComponent<SkinnedMeshRenderer>();
			skin.transform.parent = unit.transform;
			// A real shader lets the hit-flash and lighting checks read colours and swap shaders
			// on the material.
			skin.sharedMaterial = new Material(Shader.Find("Legacy Shaders/Diffuse"));
			return skin;
		}

		// An animator whose controller has a state for each motion, entered when "curMotion" is its number; it starts in stand.
		internal static Animator NewAnimator(GameObject go)
		{
			Animator anim = go.AddComponent<Animator>();
			anim.runtimeAnimatorController = new RuntimeAnimatorController { states = Array.ConvertAll((SiegeMotionType[])Enum.GetValues(typeof(SiegeMotionType)),
				m => new AnimatorState { clip = new AnimationClip { name = m.ToString() }, when = "curMotion == " + (int)m }) };
			return anim;
		}

		[Fact]
		public void TroopMarchesAndCallsBackOnceAllItsSoldiersArrive()
		{
			NewBattle();
			SiegeNormalTroop troop = Troop<SiegeNormalTroop>("troop", Vector3.zero);
			troop.normalMoveSpeed = 100;
			troop.maxMoveSpeed = 200;
			// Soldiers sit at -0.5 and +0.5 on x and must keep these offsets at the target.
			SiegeArmyBehavior left = Soldier(troop, new Vector3(-0.5f, 0, 0)), right = Soldier(troop, new Vector3(0.5f, 0, 0));
			bool troopArrived = false;
			object done = null;
			// Both the troop's own move-end handler and the all-arrived callback must fire, the
			// latter with the state object "all in".
			troop.onMoveEndHandler = p => troopArrived = true;
			troop.MoveToAndAllEndCallBack(new Vector3(0, 0, 2), p => done = p, "all in");
			Assert.True(EngineLoop.RunUntil(() => done != null && troopArrived, 20));
			Assert.Equal("all in", done);
			Assert.Equal(new Vector3(0, 0, 2), troop.transform.position);
			Assert.Equal(new Vector3(-0.5f, 0, 2), left.transform.position);
			Assert.Equal(new Vector3(0.5f, 0, 2), right.transform.position);
		}

		[Fact]
		public void TroopMoveCallsBackOnceWhenASoldierDiesOnTheWayOrItHasNone()
		{
			NewBattle();
			LuaManager.InitLua(null);
			try
			{
				SiegeNormalTroop troop = Troop<SiegeNormalTroop>("troop", Vector3.zero);
				// parmSelf is a Lua table here, so Lua must be running before it is made.
				troop.parmSelf = LuaManager.CreatLuaTable();
				troop.normalMoveSpeed = 100;
				troop.maxMoveSpeed = 200;
				SiegeArmyBehavior fallen = Soldier(troop, new Vector3(-0.5f, 0, 0)), walker = Soldier(troop, new Vector3(0.5f, 0, 0));
				int calls = 0;
				troop.MoveToAndAllEndCallBack(new Vector3(0, 0, 2), p => calls++, null);
				// One frame lets the move start before a soldier dies.
				EngineLoop.Frame();
				fallen.Dead();
				// The fallen soldier never arrives: the call comes when the living one has.
				Assert.True(EngineLoop.RunUntil(() => calls > 0, 20));
				Assert.Equal(new Vector3(0.5f, 0, 2), walker.transform.position);
				EngineLoop.Run(5);
				// Five more runs bring no second call.
				Assert.Equal(1, calls);
				// When the last one on the way falls, the call comes then.
				SiegeNormalTroop lone = Troop<SiegeNormalTroop>("lone", new Vector3(-3, 0, 0));
				lone.parmSelf = troop.parmSelf;
				SiegeArmyBehavior last = Soldier(lone, Vector3.zero);
				// lone shares troop's Lua table and has a single soldier at its own centre.
				lone.MoveToAndAllEndCallBack(new Vector3(-3, 0, 2), p => calls++, null);
				EngineLoop.Frame();
				last.Dead();
				// Checked with no frame in between: the call comes from inside Dead.
				Assert.Equal(2, calls);
				// With nobody to wait for it calls back at once.
				Troop<SiegeNormalTroop>("empty", new Vector3(3, 0, 0)).MoveToAndAllEndCallBack(new Vector3(3, 0, 2), p => calls++, null);
				Assert.Equal(3, calls);
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Fact]
		public void TroopInRangeSendsItsSoldiersAtTheEnemySoldiers()
		{
			NewBattle();
			SiegeBattleData.isBattling = true;
			SiegeNormalTroop attacker = Troop<SiegeNormalTroop>("attacker", Vector3.zero);
			SiegeNormalTroop defender = Troop<SiegeNormalTroop>("defender", new Vector3(0, 0, 3));
			attacker.normalMoveSpeed = 100;
			attacker.maxMoveSpeed = 200;
			SiegeArmyBehavior soldier = Soldier(attacker, Vector3.zero);
			SiegeArmyBehavior enemy = Soldier(defender, Vector3.zero);
			soldier.maxAttackDistance = 1.5f;
			attacker.isCanAttack = true;
			attacker.AddAttackTarget(1, defender);
			SiegeArmyBehaviorBase attacked = null;
			// The attack motion comes from this hook; the clip later read as attack02 shows it was
			// used.
			soldier.getAttackMotion = (p, s, isSkill) => SiegeMotionType.attack02;
			soldier.onAttack = (p, s) => attacked = s.attackTargetArmy;
			Assert.True(EngineLoop.RunUntil(() => attacked != null, 20));
			// The soldier struck the enemy soldier, not the troop.
			Assert.Same(enemy, attacked);
			// The troop stopped between its min and max range (0.5 and 1 grid) of the target.
			Assert.True(attacker.isOrderAttack);
			Assert.InRange(defender.myPos.z - attacker.myPos.z, 0.5f, 1f);
			Assert.Equal("attack02", Clip(soldier));
		}

		[Fact]
		public void SoldierSurroundsABusyTargetOnItsOwnTroopsSide()
		{
			NewBattle();
			SiegeBattleData.isBattling = true;
			SiegeTroopBase attacker = Troop<SiegeTroopBase>("attacker", new Vector3(0, 0, 4));
			SiegeTroopBase defender = Troop<SiegeTroopBase>("defender", Vector3.zero);
			// A large maxMoveSpeed keeps the walk to the slot well inside the RunUntil limit.
			attacker.maxMoveSpeed = 2000;
			attacker.canBeset = true;
			// With no spread an attacker's slot is a quarter pi counterclockwise of the target-to-troop line.
			attacker.besetAngle = 0;
			attacker.isOrderAttack = true;
			attacker.AddAttackTarget(1, defender);
			SiegeArmyBehavior soldier = Soldier(attacker, Vector3.zero);
			Soldier(defender, Vector3.zero);
			soldier.minAttackDistance = 1;
			soldier.maxAttackDistance = 2;
			bool attacked = false;
			soldier.onAttack = (p, s) => attacked = true;
			Assert.True(EngineLoop.RunUntil(() => attacked, 20));
			// 1.5 (mid range) from the target, towards the troop at +z.
			Assert.Equal(-1.5 * Math.Sqrt(0.5), soldier.transform.position.x, 3);
			Assert.Equal(1.5 * Math.Sqrt(0.5), soldier.transform.position.z, 3);
		}

		[Fact]
		public void HitsThinTheSquadAlongTheHpCurveAndTheLastOneKillsTheTroop()
		{
			NewBattle();
			LuaManager.InitLua(null);
			try
			{
				// The loader answers every module name with this table, so initLuaData picks up a
				// SiegeBattleControler that counts TroopDead calls.
				LuaState.loaderDelegate = fn => Encoding.UTF8.GetBytes("return { SiegeBattleControler = { dead = 0, TroopDead = function(self, troop) self.dead = self.dead + 1 end } }");
				GameGlobalData.instance.initLuaData();
				SiegeNormalTroop troop = Troop<SiegeNormalTroop>("troop", Vector3.zero);
				// Four soldiers at full hp are where the hp curve checks below start.
				troop.maxArmyNum = 4;
				LuaTable unit = LuaManager.CreatLuaTable();
				unit["unitId"] = 7;
				troop.parmSelf = unit;
				SiegeArmyBehavior[] s = new SiegeArmyBehavior[4];
				int deaths = 0;
				for (int i = 0; i < 4; i++)
				{
					s[i] = Soldier(troop, new Vector3(i, 0, 0));
					s[i].onDead = (p, a) => deaths++;
				}
				bool destroyed = false;
				troop.onDestroyHandler = p => destroyed = true;
				EngineLoop.Frame();

				// Area damage is shared out: 0.5 each leaves 90 % hp, for which the curve 0.3p + 0.7p² still wants 4 soldiers.
				troop.RangeDamageHandler(2, 0, Vector3.one, 1, true);
				// 18 of 20 is 0.9: 0.3 * 0.9 + 0.7 * 0.81 = 0.837, and 4 * 0.837 = 3.35, which
				// rounds up to 4.
				Assert.Equal(18, troop.hp);
				Assert.Equal(4, troop.armyList.Count);
				// Half the hp wants ceil(4 * 0.325) = 2 soldiers: the one hit falls.
				s[1].DamageHandler(8, Vector3.zero, 0, true);
				Assert.True(s[1].isDead);
				Assert.Equal(3, troop.armyList.Count);
				// 10 more leaves 0 hp, which kills the troop and with it every remaining soldier.
				s[2].DamageHandler(10, Vector3.zero, 0, true);
				Assert.True(troop.isDead);
				Assert.All(s, x => Assert.True(x.isDead));
				Assert.Equal(4, deaths);
				// The Lua controller heard of the troop's death once, not once per soldier.
				Assert.Equal(1, System.Convert.ToInt32(((LuaTable)GameGlobalData.instance.getLuaData("SiegeBattleControler"))["dead"]));
				EngineLoop.Frame();
				// The troop is destroyed a frame later, and Unity's == null reports a destroyed
				// object as null.
				Assert.True(troop == null);
				Assert.True(destroyed);
				// A soldier killed along with the troop still plays its die clip.
				Assert.Equal("die", Clip(s[3]));
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Fact]
		public void SoldierKilledWhileKnockedBackStillHasItsBodyRemoved()
		{
			NewBattle();
			LuaManager.InitLua(null);
			try
			{
				SiegeNormalTroop troop = Troop<SiegeNormalTroop>("troop", Vector3.zero);
				troop.parmSelf = LuaManager.CreatLuaTable();
				// The knockback tween reports its end to the soldier, as the prefab wires it.
				GameObject go = new GameObject("soldier");
				// The object stays inactive until the tween and the soldier are configured, so
				// both start with these values when it is activated.
				go.SetActive(false);
				new GameObject("body", typeof(GPUSkinningPlayerMono)).transform.parent = go.transform;
				DOTweenAnimation knock = go.AddComponent<DOTweenAnimation>();
				knock.duration = 0.3f;
				knock.autoPlay = false;
				knock.onCompleteTarget = go;
				// The tween reaches ImpactEndCallBack by a message to the object when the
				// knockback ends.
				knock.onCompleteMethod = "ImpactEndCallBack";
				SiegeArmyBehavior soldier = go.AddComponent<SiegeArmyBehavior>();
				soldier.deadDestoryTime = 1;
				go.SetActive(true);
				troop.armyList.Add(soldier);
				soldier.InitTroop(troop, Vector3.zero);
				EngineLoop.Frame();
				// Knocked back along +z; one frame later it dies while the 0.3 s tween is still
				// running.
				soldier.Impact(1, new Vector3(0, 0, 1), true);
				EngineLoop.Frame();
				soldier.Dead();
				// The body lies 1 s, then sinks and is destroyed 3 s later.
				Assert.True(EngineLoop.RunUntil(() => soldier == null, 10));
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Fact]
		public void BulletsComeFromAPoolFlyAnArcAndHitOnArrival()
		{
			AssetManager.gameStartMono = NewBattle();
			// ClearBuff empties the static bullet pool left by earlier tests.
			SiegeBulletBase.ClearBuff();
			SiegeBattleData.isBattling = true;
			GameObject proto = new GameObject("arrow");
			// The prototype is configured while inactive and activated afterwards.
			proto.SetActive(false);
			GameObject tail = new GameObject("tail", typeof(MeshFilter));
			tail.transform.parent = proto.transform;
			SiegeBulletBase src = proto.AddComponent<SiegeBulletBase>();
			src.bulletType = "arrow";
			src.flyTimeDamp = 0.5f;
			src.tail = tail.GetComponent<MeshFilter>();
			proto.SetActive(true);
			SiegeBulletBase.AddBulletSrc(src, 2);
			// Three runs let AddBulletSrc make its two copies.
			EngineLoop.Run(3);
			// GetBullet takes from the pool first and clones the prototype once the pool is empty.
			SiegeBulletBase b1 = SiegeBulletBase.GetBullet("arrow"), b2 = SiegeBulletBase.GetBullet("arrow"), b3 = SiegeBulletBase.GetBullet("arrow");
			// Two were made ahead, disabled and parked; the third is cloned on demand.
			Assert.False(b1.enabled || b2.enabled);
			Assert.NotSame(b1, b2);
			Assert.Equal(new Vector3(1000, 1000, 1000), b2.transform.position);
			Assert.True(b3.enabled);

			SiegeArmyBehavior target = Soldier(Troop<SiegeNormalTroop>("enemy", new Vector3(4, 0, 0)), Vector3.zero);
			Transform hand = new GameObject("hand").transform;
			int hits = 0;
			b1.onDamageHandler = () =>
			{
				hits++;
				b1.Recycle();
			};
			// ReadyShot holds the bullet in the hand, at its origin, until Init launches it.
			b1.ReadyShot(null, hand, null);
			EngineLoop.Run(2);
			Assert.Same(hand, b1.transform.parent);
			Assert.Equal(Vector3.zero, b1.transform.position);
			// 4 units take sqrt(4) * 0.5 = 1 s; half way the arc is 0.5 * 0.5 - 0.5 * 0.25 = 0.125 high.
			b1.Init(target, target.transform.position, null, false);
			EngineLoop.Run(15);
			// In flight the bullet has left the hand; at x 2 it is half way along the 4-unit path.
			Assert.Null(b1.transform.parent);
			Assert.Equal(2, b1.transform.position.x, 0.001);
			Assert.Equal(0.125, b1.transform.position.y, 0.001);
			// The trail's newest point sits on the bullet, 0.045 wide.
			Vector3 newest = b1.tail.mesh.vertices[0];
			Assert.Equal(0.045, newest.y, 0.001);
			Assert.Equal(0, newest.x, 0.001);
			// Half way there is no hit yet; the damage callback comes on arrival and recycles the
			// bullet.
			Assert.Equal(0, hits);
			EngineLoop.Run(16);
			Assert.Equal(1, hits);
			Assert.False(b1.enabled);
			// The recycled bullet is disabled, and the next GetBullet hands the same one back.
			Assert.Same(b1, SiegeBulletBase.GetBullet("arrow"));
		}

		[Fact]
		public void BossTroopTakesItsTargetsOnePriorityBucketAtATime()
		{
			NewBattle();
			SiegeBattleData.isBattling = true;
			SiegeBossTroop boss = Troop<SiegeBossTroop>("boss", new Vector3(5, 0, 0));
			boss.isCanAttack = true;
			SiegeTroopBase first = Troop<SiegeTroopBase>("first", new Vector3(0, 0, 10));
			SiegeTroopBase second = Troop<SiegeTroopBase>("second", new Vector3(5, 0, 0.6f));
			SiegeTroopBase third = Troop<SiegeTroopBase>("third", new Vector3(0, 0, -10));
			// Bucket per target: first in 0, second in 1, third in 2; only the lowest bucket with
			// living targets is attacked.
			boss.getAttackIndex = t => t == first ? 0 : t == second ? 1 : 2;
			boss.AddAttackTarget(1, third);
			boss.AddAttackTarget(1, second);
			// Added in reverse order, yet only first, from bucket 0, is targeted.
			boss.AddAttackTarget(1, first);
			SiegeTroopBase searched = null;
			// Records the troop that asks for a new search once its targets run out.
			SiegeTroopBase.onClientSimulateSearchTarget = t => searched = t;
			Assert.Equal(new[] { first }, boss.attackTargets);
			// Out of range it walks along z only.
			EngineLoop.Run(10);
			Assert.Equal(5, boss.transform.position.x);
			Assert.InRange(boss.transform.position.z, 0.01f, 0.5f);

			first.Dead(false);
			// With first dead, bucket 1 becomes current: second, at x 5 like the boss, is the new
			// target and the boss is ordered to attack it.
			EngineLoop.Run(2);
			Assert.Equal(new[] { second }, boss.attackTargets);
			Assert.Equal(1, boss.curAttackListIndex);
			Assert.True(boss.isOrderAttack);
			second.Dead(false);
			third.Dead(false);
			// With every bucket emptied the index reaches 2 and the boss asks for a new search.
			EngineLoop.Run(3);
			Assert.Equal(2, boss.curAttackListIndex);
			Assert.Same(boss, searched);
			// The hook is static, so it is cleared before the test ends.
			SiegeTroopBase.onClientSimulateSearchTarget = null;
		}

		[Fact]
		public void AnimatorSoldierAsksForMotionsThroughTheAnimatorAndFlashesWhenHit()
		{
			NewBattle();
			GameObject go = new GameObject("knight");
			SkinnedMeshRenderer skin = Skin(go);
			Shader own = skin.sharedMaterial.shader;
			SiegeCompatibleAnimatorBehavior knight = go.AddComponent<SiegeCompatibleAnimatorBehavior>();
			Animator anim = NewAnimator(go);
			knight._anims = new[] { anim };
			List<string> calls = new List<string>();
			knight.SetMotionOutCallBack(SiegeMotionType.stand, (p, s) => calls.Add("out stand"));
			knight.SetMotionInCallBack(SiegeMotionType.attack, (p, s) => calls.Add("in attack"));
			// The request is written to the animator's curMotion integer, which the controller
			// from NewAnimator turns into a state change.
			knight.UpdateAnim(SiegeMotionType.attack, true);
			EngineLoop.Frame();
			Assert.Equal((int)SiegeMotionType.attack, anim.GetInteger("curMotion"));
			Assert.Equal(new[] { "out stand", "in attack" }, calls);
			// Once the animator plays the clip asked for, the request is cleared.
			EngineLoop.Frame();
			Assert.Equal("attack", anim.GetCurrentAnimatorClipInfo(0)[0].clip.name);
			Assert.Equal(-1, anim.GetInteger("curMotion"));

			// A hit tints the skin to red at 0.1 s and back to white at 0.2 s.
			knight.GetHitEffect();
			EngineLoop.Run(3);
			Assert.Equal(1, skin.material.GetColor("_Color").r, 3);
			Assert.Equal(0, skin.material.GetColor("_Color").g, 2);
			EngineLoop.Run(4);
			Assert.Equal(Color.white, skin.material.GetColor("_Color"));
			knight.Light(true);
			// Light(true) swaps the skin to the unlit mobile shader, and Light(false) puts back
			// the shader it had before.
			Assert.Same(Shader.Find("Mobile/Unlit (Supports Lightmap)"), skin.material.shader);
			knight.Light(false);
			Assert.Same(own, skin.material.shader);
		}

		[Fact]
		public void AnimatorBossFlashesInItsOwnColourSlowsDownAndOnlyReportsImpacts()
		{
			NewBattle();
			GameObject go = new GameObject("boss", typeof(ShaderMotionControl));
			SkinnedMeshRenderer skin = Skin(go);
			SiegeCompatibleBossBehavior boss = go.AddComponent<SiegeCompatibleBossBehavior>();
			Animator anim = NewAnimator(go);
			boss._anims = new[] { anim };
			boss.canGetHit = true;
			// This boss flashes the _TintColor property instead of _Color.
			boss.hitShaderColorName = "_TintColor";
			boss.GetHitEffect();
			EngineLoop.Run(3);
			Assert.Equal(1, skin.material.GetColor("_TintColor").r, 3);
			Assert.Equal(0, skin.material.GetColor("_TintColor").g, 2);
			// Its motion speed is the animator's speed.
			go.GetComponent<ShaderMotionControl>().DoMotion("movieSpeedPercent", 0.5f, 0.1f);
			EngineLoop.Run(4);
			Assert.Equal(0.5f, anim.speed);
			float pushed = 0;
			boss.onImpact = (p, s, distance) => pushed = distance;
			// Impact only reports the distance 2 through onImpact; the boss itself stays at the
			// origin.
			boss.Impact(2, new Vector3(1, 0, 1), true);
			Assert.Equal(2, pushed);
			Assert.Equal(Vector3.zero, go.transform.position);
		}

		[Fact]
		public void SimpleUnitRunsToAPointAndReportsItsArrival()
		{
			NewBattle();
			GameObject go = new GameObject("cart");
			Animator anim = NewAnimator(go);
			SiegeSimpleAnimatorControl cart = go.AddComponent<SiegeSimpleAnimatorControl>();
			cart._anims = new[] { anim };
			// parmSelf is passed back as the first argument of onMoveEnd.
			cart.parmSelf = "cart";
			List<string> motions = new List<string>();
			foreach (SiegeMotionType m in new[] { SiegeMotionType.stand, SiegeMotionType.run })
			{
				cart.SetMotionInCallBack(m, g => motions.Add("in " + m));
				cart.SetMotionOutCallBack(m, g => motions.Add("out " + m));
			}
			object arrived = null;
			cart.onMoveEnd = (p, c) => arrived = p;
			Assert.True(cart.MoveTo(new Vector3(3, 0, 0)));
			// A second MoveTo to the point already being run to returns false.
			Assert.False(cart.MoveTo(new Vector3(3, 0, 0)));
			// Speed 800 is 0.8 a frame, and the run plays at 800 / 400.
			EngineLoop.Frame();
			Assert.Equal(0.8f, go.transform.position.x, 4);
			Assert.Equal((int)SiegeMotionType.run, anim.GetInteger("curMotion"));
			Assert.Equal(2, anim.GetFloat("runMotionSpeed"));
			// 3 units at 0.8 a step need 4 steps, within the limit of 5.
			Assert.True(EngineLoop.RunUntil(() => arrived != null, 5));
			Assert.Equal("cart", arrived);
			Assert.Equal(new Vector3(3, 0, 0), go.transform.position);
			// Run was asked for once; on arrival stand plays and the request is cleared.
			EngineLoop.Frame();
			// Each motion change reports leaving the old motion before entering the new one.
			Assert.Equal(new[] { "out stand", "in run", "out run", "in stand" }, motions);
			Assert.Equal("stand", cart.curMotionName);
			Assert.Equal(-1, anim.GetInteger("curMotion"));
		}

		[Fact]
		public void ClipEventsReachOnlyTheListenersOfTheirUnit()
		{
			NewBattle();
			GameObject unit = new GameObject("unit"), other = new GameObject("other");
			// The trigger sits on a separate model object and raises clip events for the object in
			// trigerObj.
			SiegeAnimatorEventTriger trigger = new GameObject("model").AddComponent<SiegeAnimatorEventTriger>();
			trigger.trigerObj = unit;
			List<object> got = new List<object>();
			EventManager.EventHandler handler = (self, type, args) => got.Add(self);
			// The last two arguments tie each handler to a sender object and to the value handed
			// back as self.
			EventData a = EventManager.instance.AddHandler("SiegeEventType_shoot", handler, unit, "unit");
			EventData b = EventManager.instance.AddHandler("SiegeEventType_shoot", handler, other, "other");
			try
			{
				// OnAnimEvent("shoot") raises SiegeEventType_shoot for unit only, so the handler
				// tied to other never runs.
				trigger.SendMessage("OnAnimEvent", "shoot");
				Assert.Equal(new object[] { "unit" }, got);
			}
			finally
			{
				// EventManager.instance is shared, so the handlers are removed even if the check
				// fails.
				EventManager.instance.DelHandler("SiegeEventType_shoot", a);
				EventManager.instance.DelHandler("SiegeEventType_shoot", b);
			}
		}

		[Fact]
		public void BakedSoldierRelaysTheEventsOfItsInstantiatedPrefabsClips()
		{
			NewBattle();
			string root = Path.Combine(Application.dataPath, "Resources", "Siege");
			// Clearing the bake cache makes this prefab bake afresh instead of reusing meshes from
			// earlier runs.
			DynamicBakeMesh.ClearBakeMeshCache();
			// Frames of 0.25 s: stand is baked to 2 meshes, attack to 4; attack's frame 2 carries event "1".
			Directory.CreateDirectory(root);
			// The prefab is written as JSON under Resources, where Resources.Load finds it as
			// Siege/archer.
			File.WriteAllText(Path.Combine(root, "archer.prefab"), @"{ ""name"": ""archer"", ""components"": [ { ""type"": ""SiegeCompatibleArmyBehavior"" } ],
				""children"": [ { ""name"": ""model"", ""components"": [
					{ ""type"": ""Animation"", ""fields"": { ""_clips"": [ { ""name"": ""stand"", ""length"": 0.5, ""wrapMode"": ""Loop"" }, { ""name"": ""attack"", ""length"": 1, ""wrapMode"": ""Once"" } ] } },
					{ ""type"": ""DynamicBakeMesh"", ""fields"": { ""curAnimationName"": ""archer"", ""bakeOneFrameTime"": 0.25,
						""_animationEvent"": { ""keys"": [ ""archer@attack"" ], ""values"": [ { ""keys"": [ 2 ], ""values"": [ ""1"" ] } ] } } } ],
					""children"": [ { ""name"": ""body"", ""components"": [ { ""type"": ""SkinnedMeshRenderer"" } ] } ] } ] }");
			GameObject prefab = Resources.Load<GameObject>("Siege/archer");
			// The body gets a real material before instantiation, so the copy carries it.
			prefab.GetComponentInChildren<SkinnedMeshRenderer>(true).sharedMaterial = new Material(Shader.Find("Legacy Shaders/Diffuse"));
			SiegeCompatibleArmyBehavior soldier = GameObject.Instantiate(prefab).GetComponent<SiegeCompatibleArmyBehavior>();
			DynamicBakeMesh bake = soldier.GetComponentInChildren<DynamicBakeMesh>();
			MeshFilter shown = soldier.GetComponentInChildren<MeshFilter>();
			// One frame lets the copy start before any motion is asked for.
			EngineLoop.Frame();

			string seen = null;
			// The listener records the mesh shown when event 1 fires, which ties the event to a
			// baked frame.
			EventData listen = EventManager.instance.AddHandler("SiegeEventType_1", (self, type, args) => seen = shown.sharedMesh.name, soldier.gameObject);
			try
			{
				soldier.UpdateAnim(SiegeMotionType.attack, true);
				Assert.True(EngineLoop.RunUntil(() => seen != null, 10));
				// Only attack has frames 2 and 3; the event also sends the soldier back to stand.
				Assert.Contains(seen, new[] { "BakedFrame2", "BakedFrame3" });
				Assert.Equal("stand", bake.curMotionName);
			}
			finally
			{
				EventManager.instance.DelHandler("SiegeEventType_1", listen);
			}
		}

		[Fact]
		public void BattleCameraKeepsItsOffsetToTheLookAtPointTimesZoom()
		{
			NewBattle();
			Transform target = new GameObject("lookAt").transform;
			GameObject go = new GameObject("SiegeCamera");
			go.SetActive(false);
			go.transform.position = new Vector3(0, 10, -10);
			new GameObject("CameraNeck").transform.parent = go.transform;
			SiegeCameraControler cam = go.AddComponent<SiegeCameraControler>();
			cam.lookAtTarget = target;
			go.SetActive(true);
			// At (0, 10, -10) looking at the origin, forward points 45° down: y = -sin 45° =
			// -0.7071.
			Assert.Equal(-0.7071f, go.transform.forward.y, 3);
			// The look-at point moves gradually towards x 4 and stays on the ground at y 0, even
			// though 7 was asked.
			cam.PointToPos(new Vector3(4, 7, 0));
			EngineLoop.Frame();
			Assert.InRange(target.position.x, 0.001f, 0.1f);
			Assert.Equal(0, target.position.y);
			cam.zoom = 2;
			// ForceUpdatePosition jumps straight to the end: target (4, 0, 0) plus the (0, 10,
			// -10) offset times zoom 2 gives (4, 20, -20).
			cam.ForceUpdatePosition();
			Assert.Equal(new Vector3(4, 0, 0), target.position);
			Assert.Equal(new Vector3(4, 20, -20), go.transform.position);
			string evt = null;
			cam.onCameraEvent = e => evt = e;
			// OnCameraAnimEvent passes its string straight to onCameraEvent.
			go.SendMessage("OnCameraAnimEvent", "shake");
			Assert.Equal("shake", evt);
		}
	}
}
