/*
 * Each CustomUpdate keeps this object's x and y and moves its z to the followed camera's z plus 5;
 * with FollowCamera null, nothing moves.
 */
using UnityEngine;

/// <summary>
/// 线段控制器，使线段的Z坐标跟随摄影机
/// </summary>
public class LineSegmentController : ThreadMonoBehavior
{
    public Camera FollowCamera;

	// Use this for initialization
	void Start () {
        
	}

	public override void CustomUpdate () {
        if (FollowCamera != null)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, FollowCamera.transform.position.z + 5);
        }
	}
}
