/*
 * Keeps inactive, unparented copies of one tile prefab for reuse, through a shared static
 * instance. InitPool runs once and creates 30 copies; later calls, whatever prefab they pass, are
 * ignored. GetTile pops the most recently added tile, creating one more when the list is empty.
 * RecycleTile deactivates a tile and pushes it back.
 */
using System.Collections;
using UnityEngine;

public class TilesPool
{
	private bool _initized = false;
	private const int INIT_SIZE = 30;
	private const int ADD_STEP = 1;
	public static TilesPool instance = new TilesPool();
	
	private ArrayList _tileList;
	
	private Transform tilePrefab;
	
	public TilesPool() {
		
	}
	
	public void InitPool(Transform prefab) {
		
		if (_initized) {
			return;
		}
		tilePrefab = prefab;
		_tileList = new ArrayList();
		for (int i=0; i<INIT_SIZE; i++) {
			Transform item = (Transform)MonoBehaviour.Instantiate(tilePrefab);
			item.parent = null;
			item.gameObject.SetActive(false);
			_tileList.Add(item);
		}
		_initized = true;
	}
	
	private void CreateTile() {
		for (int i=0;i<ADD_STEP; i++) {
			Transform item = (Transform)MonoBehaviour.Instantiate(tilePrefab);
			item.parent = null;
			item.gameObject.SetActive(false);
			_tileList.Add(item);
		}
	}
	
	/// <summary>
	/// The tile comes back still inactive. Calling this before InitPool throws, because _tileList
	/// is null.
	/// </summary>
	public Transform GetTile() {
		
		Transform temp = null;

		if (_tileList.Count == 0) {
			CreateTile();
		}
		
		if (_tileList.Count > 0) {
			temp = (Transform)_tileList[_tileList.Count-1];
			_tileList.RemoveAt(_tileList.Count-1);
		}
		return temp;
	}
	
	public void RecycleTile(Transform tile) {
		// Null tiles are ignored.
		if (tile != null) {
			tile.gameObject.SetActive(false);
			_tileList.Add(tile);
		}
	}

}
