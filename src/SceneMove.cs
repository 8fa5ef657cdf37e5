/*
 * Moves and zooms the main orthographic camera from mouse and touch input. Update first turns
 * two-finger pinches into a zoom step. When lastview is neither -1 nor the current size, it then
 * applies wheel or pinch zoom clamped to 6–9. While a drag is active it pans by the pointer delta,
 * and after release it keeps sliding with a decaying velocity. All movement goes through
 * moveToVector, which clamps the target to bounds that depend on zoom and eases the camera there.
 * The static isMove and isTouchTwo flags expose the drag and two-finger state to other classes.
 */
using UnityEngine;

public class SceneMove : MonoBehaviour
{
    public Transform leftBottom;
    public Transform rightTop;
    private bool mousePressStatus;
    private float mouseX;
    private float mouseY;
    public float lastview;
    private float _cameraZ;

    /// <summary>
    /// Divisor that SlowDown applies to velocity components of magnitude 10 or more.
    /// </summary>
    private float speed = 3f; //滑动速度
    /// <summary>
    /// Amount SlowDown takes off a velocity component per frame. Below this size a gliding
    /// component is snapped to zero.
    /// </summary>
    private float slowDown = 0.3f; //减速 
    private Vector3 lastPosition = Vector3.zero; //上一次帧的位置
    /// <summary>
    /// Per-frame pointer delta in pixels; a move within this range on both axes produces no
    /// movement.
    /// </summary>
    private float minMove = 0.1f; //最低视为移动的值
    /// <summary>
    /// 是否移动结束 
    /// </summary>
    private bool isMoveEnd = true;
    /// <summary>
    /// Pan velocity in world units per second. It is set while dragging and decayed after release.
    /// </summary>
    private Vector3 moveVector = Vector3.zero;

    //限制相机缩放大小
    private float minFov = 6f;
    /// <summary>
    /// Limits for orthographicSize; smaller values zoom in.
    /// </summary>
    private float maxFov = 9f;

    /// <summary>
    /// Multiplier on the scroll-wheel axis: a wheel value of 0.1 changes the size by 1.
    /// </summary>
    private float sensitivity = 10f; //缩放系数
    /// <summary>
    /// Limits for the camera's local position. Start narrows X to -7..7.1 when vertical movement is
    /// off, and moveToVector shifts these limits by zoom when it is on.
    /// </summary>
    private float minX = -6f;
    private float maxX = 23.2f;
    private float minY = -50f;
    private float maxY = -40.3f;

    private Vector2 oldPosition;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;

    public float moveSpeed = 1f;//移动速度
    /// <summary>
    /// Pinch zoom step, changed by ±0.1 per moved two-finger frame. It is reset to 0 after use or
    /// when fewer than two fingers touch.
    /// </summary>
    private float distance = 5.0f; //滑动距离

    /// <summary>
    /// Reference size for shifting the bounds: the further the size is below 7, the wider the
    /// bounds.
    /// </summary>
    private float maxField = 7;

    public bool isMoveY = true;

    public static bool isMove = false;

    private Vector3 cameraVelocity = Vector3.zero;
    /// <summary>
    /// Rough time SmoothDamp takes to reach each new target.
    /// </summary>
    public float smoothTime = 0.02f;

    private bool isPinchZoomed = false;

    public static bool isTouchTwo = false;
    /// <summary>
    /// With vertical movement off, the X range is replaced by a fixed narrower one.
    /// </summary>
    void Start()
    {
        _cameraZ = Camera.main.transform.localPosition.z;
        if (!isMoveY)
        {
            minX = -7;
            maxX = 7.1f;
        }
    }

    /// <summary>
    /// 判断缩放
    /// </summary>
    /// <param name="oP1"></param>
    /// <param name="oP2"></param>
    /// <param name="nP1"></param>
    /// <param name="nP2"></param>
    /// <returns></returns>
    int IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        // Compares finger spacing before and after. It returns 1 when the fingers spread, -1 when
        // they close and 0 when the spacing is unchanged.
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));

        if (leng1 < leng2)
        {
            //放大手势
            return 1;
        }
        else if (leng1 > leng2)
        {
            //缩小手势
            return -1;
        }
        else
        {
            //相等
            return 0;
        }
    }
    void Update()
    {
        float fov = Camera.main.orthographicSize;
        #region Touches触屏操作

        //双指操作
        if (Input.touchCount > 1)
        {
            isTouchTwo = true;
            isMove = true;
            // oldPosition1 and oldPosition2 are refreshed only here, so the first moved frame
            // compares against the last gesture's positions, or zero.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                //放大图片
                Vector2 newPosition1 = Input.GetTouch(0).position;
                Vector2 newPosition2 = Input.GetTouch(1).position;
                int enlargeState = IsEnlarge(oldPosition1, oldPosition2, newPosition1, newPosition2);
                // Spreading the fingers lowers distance, which later shrinks orthographicSize and
                // zooms in. Closing them raises it and zooms out.
                if (enlargeState == 1 && fov >= minFov)
                {
                    isPinchZoomed = true;
                    distance -= 0.1f;
                }
                else if (enlargeState == -1 && fov < maxFov)
                {
                    isPinchZoomed = true;
                    distance += 0.1f;
                }
                oldPosition1 = newPosition1;
                oldPosition2 = newPosition2;
            }
        }
        else
        {
            // With fewer than two touches, the pinch step and both flags are cleared.
            distance = 0;
            isTouchTwo = false;
            isPinchZoomed = false;
        }
        #endregion
        #region 消息中心调用

        // Zoom runs only when lastview is not -1, differs from the current size, and vertical
        // movement is enabled.
        if (lastview != -1 && Camera.main.orthographicSize != lastview && isMoveY)
        {
            if (!isTouchTwo)
                fov += Input.GetAxis("Mouse ScrollWheel") * sensitivity;
            if (isTouchTwo && isPinchZoomed)
                fov += distance;//滑动控制
            fov = Mathf.Clamp(fov, minFov, maxFov);
            Camera.main.orthographicSize = fov;
            distance = 0;
            // A zero move re-clamps the camera to the bounds for the new size.
            moveToVector(Vector3.zero);
        }

        #endregion
        if (!isTouchTwo)
        {
            if (!isMoveEnd)
            {
                //移动状态 - 鼠标拖动 - 滑动
                if (mousePressStatus)
                {
                    // Pixel delta since the last frame, reversed so the camera moves against the
                    // pointer. lastPosition is refreshed below on every frame without two fingers,
                    // even when there is no drag.
                    Vector3 offset = lastPosition - Input.mousePosition;
                    moveVector = Vector3.zero;

                    if (!isMoveY)
                    {
                        offset.y = 0;
                    }

                    if (offset.x > minMove || offset.x < -minMove || offset.y > minMove || offset.y < -minMove)
                    {
                        Vector2 moveMent = new Vector2(offset.x, offset.y);
                        moveVector = new Vector3(moveMent.x, moveMent.y, 0);
                        // Turns the screen-space delta into world space using the camera's
                        // orientation, then flattens Z.
                        moveVector = Camera.main.transform.TransformVector(moveVector);
                        moveVector.z = 0;
                    }

                    // In release builds with RELEASE_ID 1 or 2, panning runs at one fifth of the
                    // speed.
                    if (PredefineUtil.IS_RELEASE)
                    {
                        if (PredefineUtil.RELEASE_ID == 1 || PredefineUtil.RELEASE_ID == 2)
                            moveToVector(moveVector / 5f);
                        else
                            moveToVector(moveVector);
                    }
                    else
                    {
                        moveToVector(moveVector);
                    }
                    //判断是否处于滑动状态
                    if (moveVector.x > 0.1 || moveVector.x < -0.1 || moveVector.y > 0.1 || moveVector.y < -0.1)
                    {
                        // isMove is set only when the world velocity passes 0.1 on X or Y, and it
                        // is cleared on release.
                        isMove = true;
                    }

                }
                else
                {
                    // 拖动结束后减速滑动
                    if (moveVector.x > slowDown)
                    {
                        // Above slowDown in size, each component decays through SlowDown. Within
                        // ±0.3 it snaps to zero.
                        moveVector.x = SlowDown(moveVector.x);
                    }
                    else if (moveVector.x < -slowDown)
                    {
                        moveVector.x = SlowDown(moveVector.x);
                    }
                    else
                    {
                        moveVector.x = 0;
                    }

                    if (moveVector.y > slowDown)
                    {
                        moveVector.y = SlowDown(moveVector.y);
                    }
                    else if (moveVector.y < -slowDown)
                    {
                        moveVector.y = SlowDown(moveVector.y);
                    }
                    else
                    {
                        moveVector.y = 0;
                    }
                    // When both components reach zero the glide ends, and no more moves happen
                    // until the next press.
                    if (moveVector.x == 0 && moveVector.y == 0)
                    {
                        isMoveEnd = true;
                    }
                    moveVector.z = 0;
                    moveToVector(moveVector);

                }
            }
            lastPosition = Input.mousePosition;
        }
        //按下左键
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // A press over UI does not start a drag.
            if (!UICamera.isOverUI)
            {
                mousePressStatus = true;
                isMoveEnd = false;
            }
            else
            {
                mousePressStatus = false;
            }
        }
        //离开左键
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || isTouchTwo))
        {
            // Mouse up, the first touch ending, or any two-finger frame ends the drag. The glide
            // then continues from moveVector.
            mousePressStatus = false;
            isMove = false;
        }
    }

    private void moveToVector(Vector3 vector)
    {
        float curMinX = minX;
        float curMaxX = maxX;
        float curMinY = minY;
        float curMaxY = maxY;
        if (isMoveY)
        {
            // Bounds shift by zoom. At size 6 (a difference of 1), X becomes -6.4..23.87 and Y
            // becomes -51..-39.3. At size 9 (a difference of -2), they narrow to X -5.2..21.87 and
            // Y -48..-42.3.
            curMinX = minX - (maxField - Camera.main.orthographicSize) / 2.5f;
            curMaxX = maxX + (maxField - Camera.main.orthographicSize) / 1.5f;
            curMinY = minY - (maxField - Camera.main.orthographicSize);
            curMaxY = maxY + (maxField - Camera.main.orthographicSize);
        }

        // Maps the vector back into the camera's own axes, drops Z, and scales by frame time so
        // that moveVector acts as units per second.
        Vector3 curVector = Camera.main.transform.InverseTransformVector(vector);
        curVector.z = 0;
        Vector3 desPos = Camera.main.transform.localPosition + curVector * Time.deltaTime;
        if (desPos.x < curMinX)
        {
            desPos.x = curMinX;
        }
        else if (desPos.x > curMaxX)
        {
            desPos.x = curMaxX;
        }
        else
        {
        }

        // Y is clamped only when vertical movement is on. Otherwise Y is left at its current
        // value.
        if (isMoveY)
        {
            if (desPos.y < curMinY)
            {
                desPos.y = curMinY;
            }
            else if (desPos.y > curMaxY)
            {
                desPos.y = curMaxY;
            }
            else
            {
            }
        }

        // SmoothDamp eases toward the clamped target and carries cameraVelocity between calls, so
        // movement lags a little behind input.
        Camera.main.transform.localPosition = Vector3.SmoothDamp(
        (Camera.main.transform.localPosition),
        new Vector3(desPos.x, desPos.y, desPos.z),
        ref cameraVelocity,
        smoothTime
        );
    }

    /// <summary>
    /// 通过速度判断，慢慢减速
    /// </summary>
    float SlowDown(float sp)
    {
        //判断是否是小于设定的限速
        //sp 为负 是反向的 所以得出过 也得是负值
        float returnValue = 0;
        // Components below 10 in size lose slowDown per call, so 2.0 becomes 1.7. Larger ones are
        // divided by speed, so 30 becomes 10, which makes a fast fling drop sharply first. Callers
        // pass only values beyond ±0.3, so the sign is kept.
        if (sp < 10 && sp > -10)
        {
            if (sp > 0)
            {
                returnValue = sp - slowDown;
            }
            else
            {
                returnValue = sp + slowDown;
            }
        }
        else
        {
            returnValue = sp / speed;
        }
        return returnValue;
    }

    private bool isCanMove()
    {
        return true;
    }
}
