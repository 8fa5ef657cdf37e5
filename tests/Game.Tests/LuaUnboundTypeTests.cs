using GameFrameWork;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Objects of types with no binder, and C# delegates, handed to Lua.
	public class LuaUnboundTypeTests
	{
		[Fact]
		public void LuaGivesATroopSoldiersThroughArmyListAndItMarchesAndAttacks()
		{
			SiegeTests.NewBattle();
			SiegeBattleData.isBattling = true;
			LuaManager.InitLua(null);
			try
			{
				// Each soldier as Lua makes it: a GPU-skinned body, put in its troop through armyList (a List<SiegeArmyBehaviorBase>).
				LuaTable m = (LuaTable)LuaManager.luaSvr.luaState.doString(@"
local M = {}
local function troop(name, z)
	local t = UnityEngine.GameObject(name):AddComponent(SiegeNormalTroop)
	t:Init(UnityEngine.Vector3(0, 0, z), true, 20)
	return t
end
local function soldier(t, x)
	local go = UnityEngine.GameObject('soldier')
	go.transform.position = UnityEngine.Vector3(x, 0, t.transform.position.z)
	UnityEngine.GameObject('body', 'GPUSkinningPlayerMono').transform.parent = go.transform
	local s = go:AddComponent(SiegeArmyBehavior)
	t.armyList:Add(s)
	s:InitTroop(t, UnityEngine.Vector3(x, 0, 0))
	s.maxAttackDistance = 1.5
	s.onAttack = function(p, a) M.attacked = a.attackTargetArmy end
	return s
end
local attacker, defender = troop('attacker', 0), troop('defender', 3)
soldier(attacker, -0.5)
soldier(attacker, 0.5)
M.enemy = soldier(defender, 0)
M.count = attacker.armyList.Count
attacker.normalMoveSpeed, attacker.maxMoveSpeed, attacker.isCanAttack = 100, 200, true
attacker:AddAttackTarget(1, defender)
M.attacker = attacker
return M");
				Assert.Equal(2.0, m["count"]);
				Assert.True(EngineLoop.RunUntil(() => m["attacked"] != null, 20));
				Assert.Same(m["enemy"], m["attacked"]);
				// The troop marched from 3 away to between its min and max range (0.5 and 1 grid) of the target.
				Assert.InRange(((SiegeNormalTroop)m["attacker"]).myPos.z, 2f, 2.5f);
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Fact]
		public void ConfirmingTheErrorBoxFromLuaRestartsTheGame()
		{
			SiegeTests.NewBattle();
			LuaManager.InitLua(null);
			try
			{
				// The box confirms at once: Lua calls the C# callback that ShowErrorAndRefresh hands over.
				LuaState.loaderDelegate = fn => System.Text.Encoding.UTF8.GetBytes("return { ConfirmBoxPanelManager = { OpenNoClose = function(self, tips, title, ok) ok(tips) end } }");
				GameGlobalData.instance.initLuaData();
				bool restarted = false;
				EventManager.instance.AddHandler(GameEventType.APPLICATION_RESTART, (self, type, args) => restarted = true);
				GameManager.instance.ShowErrorAndRefresh("lost");
				Assert.True(EngineLoop.RunUntil(() => restarted, 5));
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}
	}
}
