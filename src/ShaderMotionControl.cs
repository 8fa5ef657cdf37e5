/*
 * Tweens shader property values keyed by property name without touching any material itself.
 * DoMotion records a start value, target and duration, and a new DoMotion for the same name
 * replaces the old entry. Each UpdateMotion call, which the owner must make every frame,
 * interpolates the entries by elapsed Time.time and passes the results to onProtertyChange. Start
 * values come from onGetProtertyValue when none is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shader属性动画：每个属性名一段从起始值到目标值的插值（数字、Color、Vector4）
/// 属性的读写交给使用者（onGetProtertyValue、onProtertyChange），使用者每帧调用UpdateMotion
/// </summary>
public class ShaderMotionControl : MonoBehaviour
{
	//属性值改变（类型，属性id，属性名，新值）
	public Action<ShaderPropertyType, int, string, object> onProtertyChange;
	//读取属性当前值（类型，属性id，属性名）
	public Func<ShaderPropertyType, int, string, object> onGetProtertyValue;

	private Dictionary<string, MotionData> _motions = new Dictionary<string, MotionData>();

	//从当前值（onGetProtertyValue）开始 time秒内变到targetValue
	public void DoMotion(string protertyName, object targetValue, float time)
	{
		DoMotion(protertyName, null, targetValue, time);
	}

	//从srcValue开始 time秒内变到targetValue（srcValue为null时取当前值 类型不符时直接从目标值开始）
	public void DoMotion(string protertyName, object srcValue, object targetValue, float time)
	{
		if (srcValue == null && onGetProtertyValue != null)
		{
			// The type is derived from the target value, so the callback is only ever asked for
			// Color, Vector or Float.
			srcValue = onGetProtertyValue(GetProtertyType(targetValue), Shader.PropertyToID(protertyName), protertyName);
		}
		MotionData data = new MotionData();
		data.srcValue = srcValue;
		data.targetValue = targetValue;
		data.needTime = time;
		data.motionStartTime = Time.time;
		_motions[protertyName] = data;
	}

	public void StopMotion(string protertyName)
	{
		_motions.Remove(protertyName);
	}

	//计算所有属性的当前值并通知 结束的动画移除
	public void UpdateMotion()
	{
		if (_motions.Count == 0)
		{
			return;
		}
		// The loop iterates a copy of the keys, so removals made here or by callbacks do not break
		// enumeration. TryGetValue skips entries that a callback stopped earlier in the same pass.
		foreach (string protertyName in new List<string>(_motions.Keys))
		{
			MotionData data;
			if (!_motions.TryGetValue(protertyName, out data))
			{
				continue;
			}
			// With needTime 2 and 1 second elapsed, t is 0.5. A zero or negative time gives t = 1,
			// which applies the target at once.
			float t = data.needTime > 0 ? Mathf.Clamp01((Time.time - data.motionStartTime) / data.needTime) : 1;
			if (t >= 1)
			{
				// The entry is removed before the notification, so the final target value is still
				// reported exactly once.
				_motions.Remove(protertyName);
			}
			if (onProtertyChange != null)
			{
				onProtertyChange(GetProtertyType(data.targetValue), Shader.PropertyToID(protertyName), protertyName, Lerp(data.srcValue, data.targetValue, t));
			}
		}
	}

	private static ShaderPropertyType GetProtertyType(object value)
	{
		if (value is Color)
		{
			return ShaderPropertyType.Color;
		}
		return value is Vector4 ? ShaderPropertyType.Vector : ShaderPropertyType.Float;
	}

	private static object Lerp(object src, object target, float t)
	{
		if (target is Color)
		{
			return Color.Lerp(src is Color ? (Color)src : (Color)target, (Color)target, t);
		}
		if (target is Vector4)
		{
			return Vector4.Lerp(src is Vector4 ? (Vector4)src : (Vector4)target, (Vector4)target, t);
		}
		float to = Convert.ToSingle(target);
		// A null or non-convertible source falls back to the target, so the property stays at the
		// target for the whole duration.
		float from = src is IConvertible ? Convert.ToSingle(src) : to;
		return Mathf.Lerp(from, to, t);
	}
}
