/*
 * Extends LuaItems with an inspector-set list of string parameters, read by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LuaItemsParams : LuaItems
{
	[SerializeField]
	public int paramsLen;
	
	[SerializeField]
	public List<string> parmasList = new List<string>();
	
	/// <summary>
	/// 根据索引取value
	/// </summary>
	/// <returns>The parmas index.</returns>
	/// <param name="index">Index.</param>
	public string GetParamsIndex(int index)
	{
		// Bounds are checked against paramsLen, not against the list's own Count.
		if(index >= this.paramsLen)
			return string.Empty;
		return this.parmasList[index];
	}
	
}
