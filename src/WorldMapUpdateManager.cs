/*
 * Drives per-frame updates for registered world map quads from one central list. Update must be
 * called each frame from elsewhere; it calls UpdateHandler on every entry whose GameObject is
 * active in the hierarchy, skips inactive ones without removing them, and removes entries whose
 * component or GameObject has been destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class WorldMapUpdateManager
{
	static Dictionary<WorldMapBaseQuad, bool> behaviourDic = new Dictionary<WorldMapBaseQuad, bool>();
	static ArrayList behaviourList = new ArrayList();

	public static void AddItem(WorldMapBaseQuad behaviour)
	{
		// IndexOf keeps each quad in the list only once.
		if (behaviourList.IndexOf(behaviour) < 0)
		{
			behaviourList.Add(behaviour);
		}
	}

	public static void RemoveItem(WorldMapBaseQuad behaviour)
	{
		if (behaviourList.IndexOf(behaviour) >= 0)
		{
			behaviourList.Remove(behaviour);
		}
	}

	public static void Update()
	{
        
		WorldMapBaseQuad mapBase;
		// The count is read once; removals are deferred so the loop never sees indices shift.
		int cnt = behaviourList.Count;

		ArrayList delList = null;

		for (int i = 0; i < cnt; i++)
		{
			mapBase = behaviourList[i] as WorldMapBaseQuad;


			// Unity's bool conversion is false for destroyed objects, so destroyed quads fall to
			// the removal branch.
			if (mapBase && mapBase.gameObject)
			{
				if (mapBase.gameObject.activeInHierarchy)
					mapBase.UpdateHandler();
			}
			else
			{
				if (delList == null)
					delList = new ArrayList();
				delList.Add(mapBase);
			}
		}

		if (delList != null && delList.Count > 0)
		{
			for (int i = 0; i < delList.Count; i++ )
			{
				mapBase = delList[i] as WorldMapBaseQuad;
				if (behaviourList.IndexOf(mapBase) >= 0)
				{
					behaviourList.Remove(mapBase);
				}
			}
		}
	}

	public static void RemoveAll()
	{
		// Clears registrations without touching the quads themselves.
		behaviourList.Clear();
	}
}
