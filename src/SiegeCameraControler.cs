/*
 * Drives a siege camera that follows a movable look-at target. LateUpdate eases the target toward
 * a requested point, turns and shifts the CameraNeck child toward an optional focus transform, and
 * keeps the camera at its starting offset from the target scaled by zoom. Awake reads that offset
 * from the scene, so lookAtTarget must be assigned before Awake runs. PointToPos and SetLookAtDir
 * only store requests: LateUpdate applies them gradually using unscaled time, while the Force
 * methods apply them at once.
 */
using UnityEngine;
using System;

public class SiegeCameraControler : MonoBehaviour
{
	public  Action<string> onCameraEvent;

    /// <summary>
    /// Sentinel meaning no target move is pending; LateUpdate and ForceUpdatePosition both check
    /// for it.
    /// </summary>
    Vector3 OUT_POINT = new Vector3(-1000, -1000 , -1000);

    public float moveSmooth = 3;

    public float zoomSmooth = 1;
    public float zoom = 1;
    public float lookAtTargetMoveSmooth = 0.15f;
    public float endDistanceCheck = 0.2f;

    /// <summary>
    /// 摄像机转向速度
    /// </summary>
    [NonSerialized]
    public float dirSmooth = 1;
    /// <summary>
    /// 摄像机转向增加速度
    /// </summary>
    [NonSerialized]
    public float dirAddSpeed = 0.2f;
    /// <summary>
    /// 让目标物体显示大小
    /// </summary>
    [NonSerialized]
    public float dirZoom = 0.2f;
    [NonSerialized]
    public float dirZoomSmooth = 0.7f;

    float _curZoom = 1;
    float _curDirZoom = 1;

    public Transform lookAtTarget;
    /// <summary>
    /// 设置点对象，
    /// </summary>
    [NonSerialized]
    public bool isLock;
    [NonSerialized]
    public bool isOnlyLook;

    Transform _lookAtDir;
    Vector3 _relCameraPos;
    Vector3 _moveToTarget = Vector3.zero;
    Transform _lookObj;


    void Awake()
    {
        _lookObj = transform.Find("CameraNeck");
        _curZoom = zoom;
        _curDirZoom = dirZoom;
        _moveToTarget = OUT_POINT;
        // Fixed camera-to-target offset; every later camera position is the target plus this
        // vector times the current zoom.
        _relCameraPos = transform.position - lookAtTarget.transform.position;
        UpdateRotation();
    }

    public void ClearMove()
    {
        _moveToTarget = OUT_POINT;
    }

    public void SetLookAtDir(Transform lookAtDir, bool isResetSmooth)
    {
        // Passing the transform already in use returns before the speed values are touched, even
        // when isResetSmooth is true.
        if (_lookAtDir == lookAtDir)
        {
            return;
        }

        if (isResetSmooth)
        {
            dirSmooth = 1;
            dirAddSpeed = 0.2f;
        }

        _lookAtDir = lookAtDir;
    }

    public void SetLookAtDir(Transform lookAtDir, float dSmooth, float dAddSpeed)
    {
        if (_lookAtDir == lookAtDir)
        {
            return;
        }
        dirSmooth = dSmooth;
        dirAddSpeed = dAddSpeed;
        _lookAtDir = lookAtDir;
    }

    public Vector3 GetCurLookAtPosition()
    {
        return lookAtTarget.transform.position;
    }

    void LateUpdate()
    {
        if (lookAtTarget == null || isLock)
        {
            return;
        }
        // Unscaled time keeps the camera moving while the game time scale is slowed or paused.
        float time = Time.unscaledDeltaTime;
        //设置lookat的点 lerp的方式设置
        if (_moveToTarget != OUT_POINT)
        {
            lookAtTarget.position = Vector3.Lerp(lookAtTarget.position, _moveToTarget, lookAtTargetMoveSmooth * time);
            if (Vector3.Distance(lookAtTarget.position, _moveToTarget) < endDistanceCheck)
            {
                lookAtTarget.position = _moveToTarget;
                _moveToTarget = OUT_POINT;
            }
        }

        if (_lookAtDir == null)
        {
            _lookObj.transform.localRotation = Quaternion.Lerp(_lookObj.transform.localRotation, Quaternion.identity, dirSmooth * time);
            if (!isOnlyLook)
            {
                _lookObj.transform.localPosition =  Vector3.Lerp(_lookObj.transform.localPosition, Vector3.zero, dirZoomSmooth * time);
            }
        }
        else
        {
            if (!isOnlyLook)
            {
                Vector3 relCenter = transform.InverseTransformPoint(_lookAtDir.position);
                // actualCenter equals -4 times relCenter, so the lerp below gives
                // relCenter*(1-5*_curDirZoom). With the default 0.2 the neck sits at the camera
                // origin; with 0.1 it sits halfway toward the focus.
                Vector3 actualCenter = relCenter + (Vector3.zero - relCenter) * 5;

                _curDirZoom = Mathf.Lerp(_curDirZoom, dirZoom, dirZoomSmooth * time);
                Vector3 relTargetPos = Vector3.Lerp(relCenter, actualCenter, _curDirZoom);

                // Vector3.Lerp clamps its factor to 1, so 99999*time turns this into a snap in any
                // ordinary frame.
                _lookObj.transform.localPosition = Vector3.Lerp(_lookObj.transform.localPosition, relTargetPos, 99999 * time);

            }

            // Rotation blends from last frame's orientation toward a full LookAt. dirSmooth grows
            // by dirAddSpeed each frame, not each second, so the turn speeds up until the factor
            // reaches 1 and the neck locks on.
            Quaternion targetDir = _lookObj.transform.rotation;
            _lookObj.transform.LookAt(_lookAtDir);
            Quaternion curDir = _lookObj.transform.rotation;
            _lookObj.transform.rotation = Quaternion.Lerp(targetDir, curDir, dirSmooth * time);
            dirSmooth += dirAddSpeed;
        }

        if (!isOnlyLook)
        {
            _curZoom = Mathf.Lerp(_curZoom, zoom, zoomSmooth * time);
            // Example: with zoom 2 the camera settles twice as far from the target, along the
            // original offset.
            Vector3 cameraTarget = lookAtTarget.position + (_relCameraPos * _curZoom);
            transform.position = Vector3.Lerp(transform.position, cameraTarget, moveSmooth * time);
        }
    }

		/// <summary>
		/// Finishes any pending target move and places the camera at the final zoomed offset in one
		/// step, skipping the LateUpdate easing; isLock is not checked.
		/// </summary>
		public void ForceUpdatePosition() {
			if (_moveToTarget != OUT_POINT) {
				lookAtTarget.position = _moveToTarget;
				_moveToTarget = OUT_POINT;
			}
			_curZoom = zoom;
			transform.position = lookAtTarget.position + (_relCameraPos * zoom);
		}

		/// <summary>
		/// Puts the neck where LateUpdate would settle for the current focus, or back in its rest
		/// pose when there is no focus; isOnlyLook is not consulted here.
		/// </summary>
		public void ForceUpdateLookAtDir() {
            _curDirZoom = dirZoom;
			if (_lookAtDir == null) {
				_lookObj.transform.localRotation = Quaternion.identity;
				_lookObj.transform.localPosition = Vector3.zero;
			}
			else{

				Vector3 relCenter = transform.InverseTransformPoint(_lookAtDir.position);
				Vector3 actualCenter = relCenter + (Vector3.zero - relCenter) * 5;
				Vector3 relTargetPos = Vector3.Lerp(relCenter, actualCenter, dirZoom);
				_lookObj.transform.localPosition = relTargetPos;
				_lookObj.transform.LookAt (_lookAtDir);
			
			}
		}

    void OnDestroy()
    {
        lookAtTarget = null; 
    }

    void UpdateRotation()
    {
        Vector3 relCenter =lookAtTarget.transform.position - transform.position;

        Quaternion rotation = Quaternion.LookRotation(relCenter, Vector3.up);
        transform.rotation = rotation;
    }

    #region 设置模式
    /// <summary>
    /// 指向一个点，视野随该点变动，用于攻击时有相机晃动的感觉
    /// </summary>
    /// <param name="targetPos"></param>
    public void PointToPos(Vector3 targetPos)
    {
        // Keeping the target's own height makes the move purely horizontal; LateUpdate carries it
        // out.
        targetPos.y = lookAtTarget.transform.position.y;
        _moveToTarget = targetPos;
    }

    public void OnCameraAnimEvent(string evtType)
    {
		if (onCameraEvent != null) {
			onCameraEvent (evtType);
		}
    }
    #endregion
}
