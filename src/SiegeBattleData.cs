/*
 * Static battle state shared by the whole program: grid cell sizes, untyped defender and attacker
 * lists, and a flag for whether a battle is running.
 */
using System.Collections;
using Assets.Script.Game.Scene.WorldMapScene;
using UnityEngine;

public class SiegeBattleData
{
	public static float gridSizeX = 0;
	public static float gridSizeY = 0;
	public static ArrayList defendList = new ArrayList();
	public static ArrayList attackList = new ArrayList();
	public static bool isBattling = false;
}
