/*
 * Serializable king-title record; getMap copies its three fields into a Hashtable keyed by field
 * name.
 */
using System.Collections;
using System;
using SLua;
using LuaInterface;
using GameFrameWork;
using UnityEngine;

[Serializable]
public class KingInfo {
	public int kingTitle;//是否国王 0不是，1是国王
	public int kingServer;//国王服
	public long kingExpireTime;//国王到期时间
	public KingInfo(){
	}
	public Hashtable getMap(){
		Hashtable ht = new Hashtable();
		ht.Add("kingTitle",this.kingTitle);
		ht.Add("kingServer",this.kingServer);
		ht.Add("kingExpireTime",this.kingExpireTime);
		return ht;
	}
}
