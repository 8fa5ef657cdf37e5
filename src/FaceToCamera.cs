/*
 * Turns the object along the main camera's viewing direction through the screen centre: on Awake,
 * on each enable, and then every two seconds. isReverse makes it face the opposite way.
 */
using UnityEngine;

public class FaceToCamera : MonoBehaviour
{
    const float INTERVAL_TIME = 2.0f;
    float waitTime;
    public bool isReverse = false;

    void Awake()
    {
        updateFaceDirection();
    }

    void OnEnable()
    {
        updateFaceDirection();
    }

    void Update()
    {
        waitTime += Time.deltaTime;
        if (waitTime >= INTERVAL_TIME)
        {
            waitTime = 0;
            updateFaceDirection();
        }
    }

    void updateFaceDirection()
    {
        if (UnityEngine.Camera.main != null)
        {
            // LookAt a point one unit along the centre ray, so the forward axis is parallel to the
            // view direction rather than aimed at the camera position.
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(UnityEngine.Camera.main.pixelWidth / 2, UnityEngine.Camera.main.pixelHeight / 2, 0));
            Vector3 dir = ray.direction;
            if (isReverse == true)
                dir = -dir;
            Vector3 target = transform.position + dir;
            transform.LookAt(target);
        }
    }
}
