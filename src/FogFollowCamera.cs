/*
 * Each CustomUpdate keeps x and y but sets z to FollowCamera's z plus zOffset, holding a fixed
 * depth relative to the camera.
 */
using UnityEngine;

public class FogFollowCamera : ThreadMonoBehavior 
{
    public Camera FollowCamera;
    public int zOffset = 10;

    void Start () {
	
	}

    public override void CustomUpdate()
    {
        if (FollowCamera != null)
            transform.position = new Vector3(transform.position.x, transform.position.y, FollowCamera.transform.position.z + zOffset);

    }
}
