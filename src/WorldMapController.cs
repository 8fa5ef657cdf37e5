/*
 * Builds pools of inactive quad GameObjects for the world map from three template objects, and
 * sends map-move requests to the server through AppFrame. Each Create method clones a template,
 * configures its QuadTile or QuadSprite with pixel density, texture pack prefab and sprite names,
 * then deactivates the clone so the whole array starts hidden. SetTilesPosition and MapMoveSend
 * take data from Lua tables or flat coordinate arrays.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using SLua;

public class WorldMapController : MonoBehaviour
{
	
	//切图单元
	[HideInInspector]
	public GameObject TileQuad = null;
	//装饰单元
	[HideInInspector]
	public GameObject TileQuadDec = null;
	//建筑单元
	[HideInInspector]
	public GameObject TileBuilding = null; 
	
	/// <summary>
	/// Default number of objects created per pool call.
	/// </summary>
	[HideInInspector]	
	public int PoolAddStep = 10;
	/// <summary>
	/// Pool size used instead of PoolAddStep for terrain names containing "1-1".
	/// </summary>
	[HideInInspector]
	public int PoolSpecialAddStep = 10;
	public int PixelPreMeter = 256;  //贴图像素

	/// <summary>
	/// Lua tables are 1-based and positions are flattened x,y pairs: for i=2 the tile is tiles[3]
	/// and its x,y are postions[5] and postions[6]. postions needs at least twice as many entries
	/// as tiles.
	/// </summary>
	public void SetTilesPosition(LuaTable tiles, LuaTable postions)
	{
		int len = tiles.length();
		for (int i = 0; i < len; i++)
		{
			Transform trans = (Transform)tiles[i+1];
			Vector3 pos = new Vector3();
			pos.x = Convert.ToSingle(postions[(i*2)+1]);
			pos.y = Convert.ToSingle(postions[(i*2)+2]);
			// Depth follows y, so y=50 gives z=5 and objects higher up sit further back.
			pos.z = pos.y * 0.1f;
        	trans.position = pos;
		}
	}

	void Awake()
	{
		
	}
	
	void Start () {
	
	}
	
	public GameObject[] CreateBackQuad(string terrianImgName,GameObject prefab,int pixelPreMeter)
	{
		int step = 0;
		// IndexOf must be greater than 0, so "1-1" has to appear after the first character: "a1-1"
		// gives 1 and takes the special step, while a name starting with "1-1" gives 0 and uses
		// PoolAddStep.
		if(terrianImgName.IndexOf("1-1") > 0){
			step = PoolSpecialAddStep;	
		}else{
			step = PoolAddStep;	
		}
		GameObject[] goArry = new GameObject[step];
		for(int i=0; i<step; i++)
		{
			GameObject tileInstance = GameObject.Instantiate(TileQuad) as GameObject;
			QuadTile quadTile = tileInstance.GetComponent<QuadTile>();
			quadTile.PixelsPreUnit = pixelPreMeter;
			quadTile.TexturePackPrefab = prefab;
			quadTile.TileResName = terrianImgName;
			quadTile.ReInit();
			// ReInit runs before deactivation so each pooled tile is already configured when later
			// shown.
			tileInstance.gameObject.SetActive (false);

			goArry [i] = tileInstance;
		}

		return goArry;
	}

	public GameObject[] CreateDecQuad(string[] decImgName, GameObject prefab,bool isSoil,int vx,int vy,int pixelPreMeter){
		GameObject[] goArry = new GameObject[PoolAddStep];
		for(int i=0; i<PoolAddStep; i++)
		{
			GameObject tileInstance = GameObject.Instantiate(TileQuadDec) as GameObject;
			QuadSprite quadSprite = tileInstance.GetComponent<QuadSprite>();
			quadSprite.PixelsPreUnit = pixelPreMeter;
			quadSprite.TexturePackPrefab = prefab;
			// SourceOrigin is set before ReInit so the rebuild uses this origin.
			quadSprite.SourceOrigin = new Vector2(vx,vy);
			quadSprite.SpriteNames = decImgName;
			quadSprite.ReInit();
			quadSprite.gameObject.SetActive (false);
			goArry [i] = tileInstance;
		}

		return goArry;
	}

	public GameObject[] CreateBuildingQuad(string[] imgName, GameObject prefab ,int pixelPreMeter)
	{
		GameObject[] goArry = new GameObject[PoolAddStep];
		for(int i=0; i<PoolAddStep; i++)
		{
			GameObject tileInstance = GameObject.Instantiate(TileBuilding) as GameObject;
			QuadSprite quadSprite = tileInstance.GetComponent<QuadSprite>();
			quadSprite.PixelsPreUnit = pixelPreMeter;
			quadSprite.TexturePackPrefab = prefab;
			quadSprite.SpriteNames = imgName;
			quadSprite.gameObject.SetActive (false);
			goArry [i] = tileInstance;
		}

		return goArry;
	}

	//创建怪物
	public GameObject[] CreateMonsterQuad(string[] imgName, int pixelPreMeter,int vx,int vy, GameObject prefab){
		GameObject[] goArry = new GameObject[PoolAddStep];
		for(int i=0; i<PoolAddStep; i++)
		{
			// Monsters are cloned from the building template, not a separate one.
			GameObject tileInstance = GameObject.Instantiate(TileBuilding) as GameObject;
			QuadSprite quadSprite = tileInstance.GetComponent<QuadSprite>();
			quadSprite.PixelsPreUnit = pixelPreMeter;
			quadSprite.TexturePackPrefab = prefab;
			quadSprite.SpriteNames = imgName;
			quadSprite.SourceOrigin = new Vector2(vx,vy);
			quadSprite.enabled = true;
			quadSprite.ReInit();
			quadSprite.gameObject.SetActive (false);
			goArry [i] = tileInstance;
		}

		return goArry;
	}

	//创建神迹
	public GameObject[] CreateWonderQuad(string[] imgName,int vx,int vy, GameObject prefab ,int pixelPreMeter, int num)
	{
		// Size comes from num instead of PoolAddStep; num 0 returns an empty array and a negative
		// num throws when the array is created.
		GameObject[] goArry = new GameObject[num];
		for(int i = 0;i<num;i++)
		{
			GameObject tileInstance = GameObject.Instantiate(TileBuilding) as GameObject;
			QuadSprite quadSprite = tileInstance.GetComponent<QuadSprite>();
			quadSprite.PixelsPreUnit = pixelPreMeter;
			quadSprite.TexturePackPrefab = prefab;
			quadSprite.SpriteNames = imgName;
			quadSprite.SourceOrigin = new Vector2(vx,vy);
			quadSprite.ReInit();
			quadSprite.gameObject.SetActive (false);
			goArry [i] = tileInstance;
		}

		return goArry;
	}
	
	public void MapMoveSend(int moduleId,int cmd,int k, int x, int y,int[] xList,int[] yList, bool showLoading, int duration)
    {
		Hashtable hashTable = new Hashtable();
		hashTable.Add("k",k);
        hashTable.Add("x", x);
        hashTable.Add("y", y);
		// The list is added to the table before it is filled; the table holds the same list
		// object, so the keys added below are included in what is sent.
		System.Collections.ArrayList coordList = new System.Collections.ArrayList();
		hashTable.Add("coordIds",coordList);
		int len = xList.Length;
		int key = 0;
		for(int i=0;i<len;i++)
		{
			// Packs each coordinate into one int as x in the upper 16 bits and y in the lower:
			// x=3, y=5 gives 3*65536+5 = 196613. yList must be at least as long as xList.
			key = xList[i] <<16 | yList[i];
			coordList.Add(key);
		}
        GameFrameWork.AppFrame.instance.SimpleInstrSend(moduleId, cmd, hashTable, null, showLoading, duration);
    }


    public void Clear()
    {
       
    }
	
}
