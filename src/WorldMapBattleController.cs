/*
 * On each custom update, keeps this object's x and y and sets its z to the follow camera's z plus
 * 10, holding it at a fixed depth from that camera.
 */
using UnityEngine;
using GameFrameWork;

public class WorldMapBattleController : ThreadMonoBehavior {

	public Camera FollowCamera;
	
	
	// Use this for initialization
	void Start () {

	}

	
	public override void CustomUpdate()
	{
		if (FollowCamera != null)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, FollowCamera.transform.position.z + 10);
		}
	}
}
