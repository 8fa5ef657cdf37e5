/*
 * Pans the main camera across a map while the child BgQuad is dragged, then lets the pan glide to
 * a stop after release. Each drag event sets an offset from the mouse delta and applies it at
 * once. The press handler records the start point and, on release, decides whether to glide. While
 * gliding, Update shrinks the stored offset a little each frame and keeps adding it to the camera
 * until a two-second budget runs out.
 */
using UnityEngine;

public class ResourceMapController : MonoBehaviour
{
    private GameObject mainCamera;
    private Transform bgQuad;

    private bool isPressed;

    private float minX = -21.8f;
    private float maxX = 21.8f;
    private float minY = -5.7f;
    private float maxY = 5.3f;

    private Vector3 cameraPos = default(Vector3);          //摄像机初始位置
    private Vector3 initPos = default(Vector3);

    private Vector3 lastPosition;
    private float lastMoveTime;

    private bool isStartSlow;
    private float slowAllTime = 2f;

    private float offestX;
    private float offestY;

    public ResourceMapController()
    {
    }

    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        bgQuad = this.transform.Find("BgQuad");

        cameraPos = mainCamera.transform.localPosition;
        initPos = mainCamera.transform.localPosition;

        // Drag, click and press on BgQuad are routed to this object's handlers.
        UIEventListener.Add(bgQuad.gameObject, this.gameObject).addDrag = onMouseDragHandler;
        UIEventListener.Add(bgQuad.gameObject, this.gameObject).addClick = onMouseClickHandler;
        UIEventListener.Add(bgQuad.gameObject, this.gameObject).addPress = onMousePressHandler;
    }

    void Update()
    {
        if (isStartSlow)
        {
            StartSlow();
            UpdateCamera();
        }
    }

    //获得拖动消息
    void onMouseDragHandler(object delegateObject, GameObject go, Vector2 delta)
    {
        // The offset points against the mouse motion, so the camera moves opposite the drag. A
        // 100-pixel move at 60 fps gives 100 × (1/60) × 0.25 ≈ 0.42 units.
        Vector3 inputPos = lastPosition - Input.mousePosition;
        offestX = inputPos.x * Time.deltaTime * 0.25f;
        offestY = inputPos.y * Time.deltaTime * 0.25f;

        lastPosition = Input.mousePosition;
        lastMoveTime = Time.time;
        // Any new drag movement cancels a glide in progress and restores its two-second budget.
        ResetSlowData();

        UpdateCamera();
    }

    void onMouseClickHandler(object delegateObject, GameObject go)
    {

    }

    void onMousePressHandler(object delegateObject, GameObject go, bool state)
    {
        isPressed = state;

        if (isPressed)
        {
            // Sets the baseline for the first drag delta, so the camera does not jump by the
            // distance since the previous gesture.
            lastPosition = Input.mousePosition;
            ResetSlowData();
        }
        else
        {
            // A glide is skipped only when the release comes more than one second after the last
            // drag movement. Otherwise the last drag offset keeps being applied.
            if (lastMoveTime > 0f && Time.time - lastMoveTime > 1f)
            {
                isStartSlow = false;
            }
            else
            {
                isStartSlow = true;
            }
        }
    }

    private void UpdateCamera()
    {
        // Adds the current offset to the camera's local position. It is called once per drag event
        // and once per gliding frame.
        cameraPos = mainCamera.transform.localPosition + new Vector3(offestX, offestY, 0);
        mainCamera.transform.localPosition = cameraPos;
    }

    void StartSlow()
    {
        // Once the budget is spent the glide stops. Update no longer applies the offset.
        if (slowAllTime <= 0f)
        {
            ResetSlowData();
            return;
        }

        slowAllTime = slowAllTime - Time.deltaTime;
        // A lerp of 0.1 toward zero keeps 90% each frame. An offset of 0.42 becomes 0.378, then
        // 0.34, so the decay depends on frame count rather than time.
        Vector2 temp = Vector2.Lerp(new Vector2(offestX, offestY), new Vector2(0, 0), 0.1f);
        offestX = temp.x;
        offestY = temp.y;
    }

    void ResetSlowData()
    {
        slowAllTime = 2f;
        isStartSlow = false;
    }
}
