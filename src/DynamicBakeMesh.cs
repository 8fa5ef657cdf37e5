/*
 * Replaces a skinned, Animation-driven model with meshes baked at a fixed time step for each clip,
 * shown through a plain MeshFilter. Awake samples every clip into static caches keyed by
 * curAnimationName, "@" and the clip name, so instances with the same name reuse one bake. It
 * records bound bone poses alongside, then builds a MeshRenderer object and destroys the original
 * components. ThreadUpdate, registered through SetUpdateFun, picks the frame and stores the mesh,
 * bone pose and due events in fields. CustomUpdate later applies them and hands out queued
 * messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using GameFrameWork;

public class DynamicBakeMesh : ThreadMonoBehavior
{
	/// <summary>
	/// Seconds between baked samples, also used to turn play time into a frame index: with 0.033, a
	/// clip 1.0 s long gives (int)(1.0 / 0.033) = 30 meshes and a play length of 30 * 0.033 = 0.99
	/// s.
	/// </summary>
	public float bakeOneFrameTime = 0.033f;

	public GameObject[] destoryList;

	/// <summary>
	/// Scales every step in ThreadUpdate together with the current motion's speed; 0 freezes
	/// playback.
	/// </summary>
	[NonSerialized]
	public float movieSpeedPercent = 1;

	public string curAnimationName = string.Empty;

	private string _curMotionName = "stand";
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	private Material _myMaterial;
	private Shader _myShader;
	private int _curFrameIndex;
	private WrapMode _curWrapMode;
	private string _curPlayClipName = string.Empty;
	private float _curClipMaxPlayTime = 0;
	private float _frameTimeCount = 0;
	private float _curMotionSpeed = 1;
	[SerializeField]
	private DictionaryKStringVFloat _motionNormalSpeed = new DictionaryKStringVFloat();
	private Dictionary<string, WrapMode> _motionWrapMode = new Dictionary<string, WrapMode>();

	[SerializeField]
	private DictionaryKStringVDictionaryKIntVString _animationEvent = new DictionaryKStringVDictionaryKIntVString();
	public delegate void OnAnimEvent(DynamicBakeMesh srcTarget, string eventMsg);
	public event OnAnimEvent onAnimEvent;

	[NonSerialized]
	public bool isIgnoreTimeScale = false;

	private Mesh _curMesh;

	[SerializeField]
	private DictionaryKTransVTrans _bindBoneNode = new DictionaryKTransVTrans();
	/// <summary>
	/// Per bound transform and clip name, one local position per baked frame; the dictionaries are
	/// the shared cache ones, not copies.
	/// </summary>
	private Dictionary<Transform, Dictionary<string, List<Vector3>>> _bindBonePos = new Dictionary<Transform, Dictionary<string, List<Vector3>>>();
	private Dictionary<Transform, Dictionary<string, List<Quaternion>>> _bindBoneDir = new Dictionary<Transform, Dictionary<string, List<Quaternion>>>();
	/// <summary>
	/// Frame keys whose event has already been queued in the current pass, so an event is queued
	/// once and not on every later frame.
	/// </summary>
	private Dictionary<int, bool> _eventDispathMark = new Dictionary<int, bool>();
	private Queue _eventDispathQueue = Queue.Synchronized(new Queue());
	private Dictionary<Transform, BoneData> _boneDataMap = new Dictionary<Transform, BoneData>();

    public MeshRenderer meshRenderer
    {
        get
        {
            return _meshRenderer;
        }
    }

    public Material myMaterial
    {
        get
        {
            return _myMaterial;
        }
    }

    public Shader myShader
    {
        get
        {
            return _myShader;
        }
    }

	public string curMotionName
	{
		get { return _curMotionName; }
	}

	public void ChangeMotion(string motionName, bool isResetTime)
	{
		// Changing to another motion or resetting time drops marks and pending messages, so the
		// new pass can fire its events again and stale ones are not delivered.
		if (_curMotionName != motionName || isResetTime)
		{
			_eventDispathMark.Clear();
			_eventDispathQueue.Clear();
		}

		_curMotionName = motionName;
		if (isResetTime)
			_frameTimeCount = 0;

		_curPlayClipName = curAnimationName + "@" + _curMotionName;

		_curMotionSpeed = 1.0f;
		if (_motionNormalSpeed.ContainsKey(curMotionName))
		{
			_curMotionSpeed = _motionNormalSpeed[curMotionName];
		}

		// If the clip was never baked, wrap mode, length and frame index keep their earlier
		// values, and ThreadUpdate does nothing for the missing key.
		if (_bakeMeshCache.ContainsKey(_curPlayClipName))
		{
			_curWrapMode = _motionWrapMode[_curMotionName];
			_curClipMaxPlayTime = _bakeMeshCache[_curPlayClipName].Count * bakeOneFrameTime;
			// No frame of this clip shown yet: the next UpdateFrame sets its mesh even on the same index.
			_curFrameIndex = -1;
		}
	}

	/// <summary>
	/// The speed is stored for later ChangeMotion calls and applied at once if that motion is
	/// playing.
	/// </summary>
	public void SetMotionSpeed(string motionName, float speed)
	{
		if (!_motionNormalSpeed.ContainsKey(motionName))
		{
			_motionNormalSpeed.Add(motionName, speed);
		}
		else
		{
			_motionNormalSpeed[motionName] = speed;
		}

		if (_curMotionName == motionName)
		{
			_curMotionSpeed = speed;
		}
	}

	/// <summary>
	/// The order is fixed: baking needs the Animation and SkinnedMeshRenderer still present, and
	/// BindBones reads the caches the bake filled. The components are destroyed only after both,
	/// and ChangeMotion must set the key before UpdateFrame looks up frame 0.
	/// </summary>
	void Awake()
	{
		SetUpdateFun(ThreadUpdate);
		base.Start();

		SkinnedMeshRenderer meshRenderer = base.GetComponentInChildren<SkinnedMeshRenderer>();

		Animation bakeAnimation = GetComponent<Animation>();
		BakeMeshs(curAnimationName, bakeOneFrameTime, bakeAnimation, meshRenderer, _motionWrapMode, _bindBoneNode);

		BindBones(curAnimationName, _bindBoneNode, _bindBonePos, _bindBoneDir);
		// The bound-node table is needed only by the bake and binding above; the bone lists now
		// live in _bindBonePos and _bindBoneDir.
		_bindBoneNode.Clear();
		_bindBoneNode = null;


		GameObject bakedObj = new GameObject();
		bakedObj.name = meshRenderer.gameObject.name;
		// The new object copies the skinned renderer's parent and local transform, so the baked
		// mesh appears where the skinned one was.
		bakedObj.transform.parent = meshRenderer.transform.parent;
		bakedObj.transform.localPosition = meshRenderer.transform.localPosition;
		bakedObj.transform.localRotation = meshRenderer.transform.localRotation;
		bakedObj.transform.localScale = meshRenderer.transform.localScale;
		bakedObj.layer = this.gameObject.layer;
		_meshFilter = bakedObj.AddComponent<MeshFilter>();
		_meshRenderer = bakedObj.AddComponent<MeshRenderer>();
		_meshRenderer.sharedMaterial = meshRenderer.sharedMaterial;
		_meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_meshRenderer.receiveShadows = false;
		_meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
		_meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		_myMaterial = _meshRenderer.material;
		_myShader = _myMaterial.shader;

		Destroy(bakeAnimation);
		Destroy(meshRenderer);
		bakeAnimation = null;
		meshRenderer = null;


		if (null != destoryList)
		{
			foreach (var item in destoryList)
			{
				Destroy(item);
			}
		}
		destoryList = null;

		ChangeMotion(curMotionName, true);
		UpdateFrame(_curPlayClipName, 0, false);
	}

	public override void CustomUpdate()
	{
		base.CustomUpdate();
		if (_meshFilter == null)
		{
			return;
		}
		_meshFilter.mesh = _curMesh;
		foreach (KeyValuePair<Transform, BoneData> kp in _boneDataMap)
		{
			kp.Key.localPosition = kp.Value.curPos;
			kp.Key.localRotation = kp.Value.curDir;
		}

		// At most one message is handed out per call, so several events that fall due together are
		// sent over consecutive calls.
		if (_eventDispathQueue.Count > 0 && onAnimEvent != null)
		{
			string msg = (string)_eventDispathQueue.Dequeue();
			onAnimEvent(this, msg);
		}

	}

	void ThreadUpdate(float deltaTime, float unscaledDeltaTime)
	{
		if (!_bakeMeshCache.ContainsKey(_curPlayClipName))
		{
			return;
		}

		// Example: deltaTime 0.016, motion speed 2 and movieSpeedPercent 1 add 0.032 s.
		_frameTimeCount += (isIgnoreTimeScale ? unscaledDeltaTime : deltaTime) * _curMotionSpeed * movieSpeedPercent;

		bool overFrame = _frameTimeCount >= _curClipMaxPlayTime;
		if (overFrame)
		{
			switch (_curWrapMode)
			{
				case WrapMode.Loop:
					// Whole clip lengths are removed, so a large step still lands inside the clip. A
					// clip too short for one baked frame has no length to remove.
					while (_curClipMaxPlayTime > 0 && _frameTimeCount >= _curClipMaxPlayTime)
					{
						_frameTimeCount -= _curClipMaxPlayTime;
					}
					break;
				case WrapMode.Default:
				case WrapMode.Once:
					// Parking just under the end keeps the index on the last mesh: 0.99 - 0.0001 =
					// 0.9899, and (int)(0.9899 / 0.033) = 29, the last of 30 meshes.
					_frameTimeCount = _curClipMaxPlayTime - 0.0001f;
					break;
				case WrapMode.PingPong:
				case WrapMode.ClampForever:
					Debug.LogWarning("DynamicBakeMesh 还没有处理动画的" + _curWrapMode + "模式，默认当作了WrapMode.Once处理，请添加功能处理！");
					_frameTimeCount = _curClipMaxPlayTime - 0.0001f;
					break;
			}
		}

		int animationFrameIndex = (int)(_frameTimeCount / bakeOneFrameTime);
		if (animationFrameIndex == _curFrameIndex && overFrame)
		{
			return;
		}

		// overFrame is passed on so UpdateEvent treats the whole clip as played.
		UpdateFrame(_curPlayClipName, animationFrameIndex, overFrame);
	}

	/// <summary>
	/// Shared by every instance and filled only by baking; keyed by animation name, "@" and clip
	/// name, with one mesh per frame.
	/// </summary>
	private static Dictionary<string, List<Mesh>> _bakeMeshCache = new Dictionary<string, List<Mesh>>();
	private static Dictionary<string, Dictionary<string, Dictionary<string, List<Vector3>>>> _bindBonePosCache = new Dictionary<string, Dictionary<string, Dictionary<string, List<Vector3>>>>();
	private static Dictionary<string, Dictionary<string, Dictionary<string, List<Quaternion>>>> _bindBoneDirCache = new Dictionary<string, Dictionary<string, Dictionary<string, List<Quaternion>>>>();

	private void UpdateFrame(string curPlayClipName, int frameIndex, bool isOverFrame)
	{
		if (frameIndex == _curFrameIndex && curPlayClipName == _curPlayClipName)
		{
			return;
		}
		_curPlayClipName = curPlayClipName;
		// The index must be set before UpdateBones and UpdateEvent, which both read it.
		_curFrameIndex = frameIndex;
		_curMesh = _bakeMeshCache[_curPlayClipName][_curFrameIndex];

		UpdateBones();
		UpdateEvent(isOverFrame);
	}

	private void UpdateBones()
	{
		foreach (KeyValuePair<Transform, Dictionary<string, List<Vector3>>> kp in _bindBonePos)
		{
			BoneData curBoneData;
			if (!_boneDataMap.ContainsKey(kp.Key))
			{
				curBoneData = new BoneData();
				_boneDataMap.Add(kp.Key, curBoneData);
			}
			else
			{
				curBoneData = _boneDataMap[kp.Key];
			}
			// Looked up by motion name, which is the clip name used when baking; a list shorter
			// than the index leaves the bone at its previous pose.
			List<Vector3> mPos = kp.Value[_curMotionName];
			if (_curFrameIndex < mPos.Count)
			{
				Vector3 curPos = mPos[_curFrameIndex];
				curBoneData.curPos = curPos;
			}

			List<Quaternion> mDir = _bindBoneDir[kp.Key][_curMotionName];
			if (_curFrameIndex < mDir.Count)
			{
				Quaternion curDir = mDir[_curFrameIndex];
				curBoneData.curDir = curDir;
			}
		}
	}

	private void UpdateEvent(bool isOverFrame)
	{
		if (_animationEvent.ContainsKey(_curPlayClipName))
		{
			// Past the end, the index becomes the mesh count, so every event up to it qualifies:
			// with 30 meshes, an event keyed 30 fires only when the clip ends.
			int index = isOverFrame ? _bakeMeshCache[_curPlayClipName].Count : _curFrameIndex;
			var events = _animationEvent[_curPlayClipName];
			foreach (var kp in events)
			{
				if (index >= kp.Key &&
				(!_eventDispathMark.ContainsKey(kp.Key)) &&
				_animationEvent.ContainsKey(_curPlayClipName) &&
				_animationEvent[_curPlayClipName].ContainsKey(kp.Key))
				{
					_eventDispathQueue.Enqueue(_animationEvent[_curPlayClipName][kp.Key]);
					_eventDispathMark.Add(kp.Key, true);
				}
			}
		}

		// On a looping clip the marks are cleared after its end, so the next pass queues the
		// events again.
		if (isOverFrame && _curWrapMode == WrapMode.Loop)
		{
			_eventDispathMark.Clear();
		}
	}

	/// <summary>
	/// Meshes are emptied and every cache is cleared; instances already running then find no cache
	/// key, and ThreadUpdate stops advancing them.
	/// </summary>
	public static void ClearBakeMeshCache()
	{
		foreach (var kp in _bakeMeshCache)
		{
			List<Mesh> meshs = kp.Value;
			foreach (var mesh in meshs)
			{
				mesh.Clear();
			}
			meshs.Clear();
		}

		_bakeMeshCache.Clear();

		_bindBonePosCache.Clear();
		_bindBoneDirCache.Clear();
	}

	private void BakeMeshs(string animationName, float oneFrameTime, Animation bakeAnimation, SkinnedMeshRenderer skinRenderer, Dictionary<string, WrapMode> motionWrapMode, DictionaryKTransVTrans bindBoneNode)
	{
		// Iterate over each animation/clip in the animation component and bake it to a series of meshes
		string[] scratchAnimationNames = new string[bakeAnimation.GetClipCount()];
		int index = 0;

		foreach (AnimationState clipAnimationState in bakeAnimation)
		{
			scratchAnimationNames[index] = clipAnimationState.name;
			index++;
		}

		foreach (string clipName in scratchAnimationNames)
		{
			BakeOneClipMesh(animationName, clipName, oneFrameTime, bakeAnimation, skinRenderer, motionWrapMode, bindBoneNode);
		}
	}

	private void BakeOneClipMesh(string animationName, string clipName, float oneFrameTime, Animation bakeAnimation, SkinnedMeshRenderer skinRenderer, Dictionary<string, WrapMode> motionWrapMode, DictionaryKTransVTrans bindBoneNode)
	{
		AnimationState scratchAnimationState = bakeAnimation[clipName];
		if (scratchAnimationState == null)
		{
			Debug.LogError(string.Format("Unable to get clip '{0}'", clipName), bakeAnimation.gameObject);
			return;
		}

		string bakedKey = animationName + "@" + clipName;
		if (!motionWrapMode.ContainsKey(clipName))
		{
			motionWrapMode.Add(clipName, scratchAnimationState.wrapMode);
		}
		// Truncates: a remainder shorter than one step is not baked, and a clip shorter than one
		// step yields no frames.
		int frameCount = (int)(scratchAnimationState.length / oneFrameTime);

		// A key baked by an earlier instance is reused: with enough frames nothing is sampled,
		// bound bones included; otherwise baking resumes at the first missing frame.
		bool isSkin = _bakeMeshCache.ContainsKey(bakedKey);
		if (isSkin && (_bakeMeshCache[bakedKey].Count >= frameCount))
		{
			return;
		}

		Dictionary<string, Dictionary<string, List<Vector3>>> bindBonePos = null;
		Dictionary<string, Dictionary<string, List<Quaternion>>> bindBoneDir = null;
		if (bindBoneNode.Count > 0)
		{
			if (!_bindBoneDirCache.ContainsKey(animationName))
			{
				_bindBoneDirCache.Add(animationName, new Dictionary<string, Dictionary<string, List<Quaternion>>>());
			}
			if (!_bindBonePosCache.ContainsKey(animationName))
			{
				_bindBonePosCache.Add(animationName, new Dictionary<string, Dictionary<string, List<Vector3>>>());
			}
			bindBoneDir = _bindBoneDirCache[animationName];
			bindBonePos = _bindBonePosCache[animationName];
		}

		List<Mesh> playClipMesh;

		if (isSkin)
		{
			playClipMesh = _bakeMeshCache[bakedKey];
		}
		else
		{
			playClipMesh = new List<Mesh>();
			_bakeMeshCache.Add(bakedKey, playClipMesh);
		}

		bakeAnimation.Play(clipName, PlayMode.StopAll);
		scratchAnimationState.time = oneFrameTime * playClipMesh.Count;

		for (int i = playClipMesh.Count; i < frameCount; ++i)
		{
			string meshName = "BakedFrame" + i;

			Mesh frameMesh = new Mesh();
			frameMesh.name = meshName;

			// Sample poses the skeleton at the state's current time, and BakeMesh captures the
			// skinned mesh in that pose.
			bakeAnimation.Sample();
			skinRenderer.BakeMesh(frameMesh);

			foreach (var kp in bindBoneNode)
			{
				if (!kp.Key.IsChildOf(bakeAnimation.transform))
				{
					Debug.LogWarning("绑定的骨骼节点并不属于动画对象");
					continue;
				}
				string key = kp.Key.name;

				if (!bindBonePos.ContainsKey(key))
				{
					bindBonePos.Add(key, new Dictionary<string, List<Vector3>>());
				}
				Dictionary<string, List<Vector3>> playPosList = bindBonePos[key];
				if (!playPosList.ContainsKey(clipName))
				{
					playPosList.Add(clipName, new List<Vector3>());
				}
				List<Vector3> posList = playPosList[clipName];


				// Stored in the animated root's local space, scaled by the skinned renderer's
				// local scale.
				Vector3 curBonePos = bakeAnimation.transform.InverseTransformPoint(kp.Value.position);
				curBonePos = Vector3.Scale(curBonePos, skinRenderer.transform.localScale);
				posList.Add(curBonePos);


				if (!bindBoneDir.ContainsKey(key))
				{
					bindBoneDir.Add(key, new Dictionary<string, List<Quaternion>>());
				}
				Dictionary<string, List<Quaternion>> playDirList = bindBoneDir[key];
				if (!playDirList.ContainsKey(clipName))
				{
					playDirList.Add(clipName, new List<Quaternion>());
				}
				List<Quaternion> dirList = playDirList[clipName];

				Vector3 forward = kp.Value.forward;
				// The bound transform takes the source bone's facing, and its resulting local
				// rotation is stored, so the value is relative to that transform's parent.
				kp.Key.forward = forward;
				dirList.Add(kp.Key.localRotation);
			}

			playClipMesh.Add(frameMesh);
			scratchAnimationState.time += oneFrameTime;
		}
		bakeAnimation.Stop();
	}

	/// <summary>
	/// Links this instance's bound transforms to the shared sample tables; lookup is by transform
	/// name, so two bound transforms with one name get the same lists.
	/// </summary>
	private void BindBones(string animationName, DictionaryKTransVTrans bindBoneNode, Dictionary<Transform, Dictionary<string, List<Vector3>>> bindBonePos, Dictionary<Transform, Dictionary<string, List<Quaternion>>> bindBoneDir)
	{
		if (bindBoneNode.Count <= 0 || !_bindBonePosCache.ContainsKey(animationName))
		{
			return;
		}

		Dictionary<string, Dictionary<string, List<Vector3>>> dirCache = _bindBonePosCache[animationName];
		Dictionary<string, Dictionary<string, List<Quaternion>>> posCache = _bindBoneDirCache[animationName];

		foreach (var kp in bindBoneNode)
		{

			string key = kp.Key.name;
			// A bone with no samples (outside the animated hierarchy, or bound only after an earlier
			// instance of this name baked the clips) keeps its own pose.
			if (!dirCache.ContainsKey(key))
			{
				continue;
			}

			Dictionary<string, List<Vector3>> pos = dirCache[key];
			bindBonePos.Add(kp.Key, pos);

			Dictionary<string, List<Quaternion>> dir = posCache[key];
			bindBoneDir.Add(kp.Key, dir);
		}

	}
}

/// <summary>
/// Mutable holder, so UpdateBones can change a bone's pose in place between CustomUpdate calls.
/// </summary>
internal class BoneData
{
	public Vector3 curPos;
	public Quaternion curDir;
}
