/*
 * Each frame, a ray from myCamera through the screen centre is cast against bgBox out to 10000
 * units, and this object moves to the hit point; on a miss it stays where it was.
 */
using UnityEngine;

public class AudioListenControler : MonoBehaviour
{
    public Camera myCamera;
    public BoxCollider bgBox;
    private Vector3 _screenCenter;

    public AudioListenControler()
    {
    }

    private void Awake()
    {
        // Integer division, so an odd width such as 1081 gives 540. The centre is worked out once,
        // so later screen resizes are not picked up.
        _screenCenter = new Vector3(Screen.width / 2, Screen.height / 2);
    }

    private void Update()
    {
        Ray ray = myCamera.ScreenPointToRay(_screenCenter);
        RaycastHit hitInfo;
        if (bgBox.Raycast(ray, out hitInfo, 10000))
        {
            transform.position = ray.GetPoint(hitInfo.distance);
        }
    }
}
