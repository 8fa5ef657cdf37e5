/*
 * Serializable player record made of public fields. getMap exports a subset of those fields into a
 * Hashtable for callers that work with maps.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using SLua;
using LuaInterface;
using GameFrameWork;
using UnityEngine;

/// <summary>
/// Each public field is a plain value, a string, a list, or the nested KingInfo.
/// </summary>
[Serializable]
public class PlayerDto {
    
    public long playerId;                               // 玩家ID
	public string playerName;                           // 玩家名称
    public int    headId;                               // 玩家头像
	public int    frameId;                              // 玩家相框
	public string headUrl;                              // 玩家头像URL
	public int    sceneServer;                          // 场景服ID
	public int    roleServer;                           // 角色服ID
	public long   food;                                 // 粮食
	public long   wood;                                 // 木材
	public long   stone;                                // 石料
	public long   mine;                                 // 铁矿
	public long   gold;                                 // 金币
	public long   crystal;                              // 水晶
	public long   crystalVoucher;                       // 水晶兑换券
	public long   unionCoin;                            // 联盟贡献
	public long   power;                                // 体力
	public long   spirit;                               // 虎符
	public long   rmb;                                  // RMB余额
	public int    level;                                // 等级
	public long   exp;                                  // 经验
	public string nickName;                             // 玩家昵称（含平台），不为空时玩家名则显示这个昵称
	public long   lastAutoAddPowerTime;                 // 上一次自动增加精力时间
	public long   lastAutoAddSpiritTime;                // 上一次自动增加虎符时间
	public int    usePowerItemCount;                    // 使用high药剂数量
	public long   foodTime;                             // 上一次粮食收集时间
	public long   stoneTime;                            // 上一次石料收集时间
	public long   woodTime;                             // 上一次木材收集时间
	public long   mineTime;                             // 上一次铁矿收集时间
	public long   goldTime;                             // 上一次金币收集时间
	public long   unionId;                              // 联盟ID
	public int    firstJoinUnion;                       // 是否第一次进入联盟 1是0否（注：已移除）
	public int    firstRename;                          // 是否第一次改名 1是0否
	public long   ability;                              // 玩家战力
	public long   dayRefreshTime;                       // 每日流水结算零点刷新时间戳
	public long   registerTime;                         // 注册时间
	public KingInfo kingInfo;                               // 国王信息
	public int    lairdStatus;                          // 领主状态（0不是领主，1是领主，2是已击败领主）
	public long   lairdDieTime;                         // 领主死亡到期时间（当领主状态为2时，显示这个时间）
	public int    lang;                                 // 语言编号
	public string newStep;                                //guide 1换装 2结束
	public long   killSoldier;                          //击杀士兵数
    /// <summary>
    /// Starts as an empty string, not null; cidSet starts as null.
    /// </summary>
    public string lordHeroId = string.Empty;              //主将服务器Id
    public List<string> cidSet;
    public long dragonExp;
    public long dragonSoul;
    public int accountBind;
    public int recommendUnion;
    public PlayerDto(){
    }
    /// <summary>
    /// Copies 13 entries: playerId through gold, plus kingInfo. The int and long values are boxed.
    /// Fields from crystal onward, except kingInfo, are not included.
    /// </summary>
    public Hashtable getMap() {

        Hashtable ht = new Hashtable();
        ht.Add("playerId", this.playerId);
        ht.Add("playerName", this.playerName);
        ht.Add("headId", this.headId);
        ht.Add("frameId",this.frameId);
        ht.Add("headUrl", this.headUrl);
        ht.Add("sceneServer", this.sceneServer);
        ht.Add("roleServer", this.roleServer);
        ht.Add("food", this.food);
        ht.Add("wood", this.wood);
        ht.Add("stone", this.stone);
        ht.Add("mine", this.mine);
        ht.Add("gold",this.gold);
        // kingInfo must be set before this call, because its own getMap is invoked here to build a
        // nested Hashtable.
        ht.Add("kingInfo", this.kingInfo.getMap());
        return ht;
    }
}
