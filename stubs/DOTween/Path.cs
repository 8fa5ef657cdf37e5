// Stand-in for DOTween's path plug-in (DG.Tweening.Plugins.Core.PathCore.Path, library not shipped): a waypoint path travelled at constant speed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
	public class Path
	{
		internal PathType type;
		internal Vector3[] wps;
		internal float length;
		readonly Vector3[] input;
		readonly int resolution;
		readonly List<Vector3> points = new List<Vector3>();
		readonly List<float> lengths = new List<float>();
		float[] wpLengths;
		int lastWaypoint;

		internal Path(PathType type, Vector3[] waypoints, int resolution)
		{
			this.type = type;
			input = waypoints ?? new Vector3[0];
			this.resolution = Math.Max(1, resolution);
		}

		// Waypoint 0 is where the target starts; the given waypoints follow (offset by the start when relative).
		internal void Build(Vector3 start, bool relative)
		{
			wps = new Vector3[input.Length + 1];
			wps[0] = start;
			for (int i = 0; i < input.Length; i++)
			{
				wps[i + 1] = relative ? start + input[i] : input[i];
			}
			points.Clear();
			lengths.Clear();
			points.Add(start);
			lengths.Add(0);
			wpLengths = new float[wps.Length];
			int steps = type == PathType.Linear ? 1 : resolution;
			for (int i = 0; i < wps.Length - 1; i++)
			{
				for (int s = 1; s <= steps; s++)
				{
					Vector3 p = Point(i, (float)s / steps);
					lengths.Add(lengths[lengths.Count - 1] + Vector3.Distance(points[points.Count - 1], p));
					points.Add(p);
				}
				wpLengths[i + 1] = lengths[lengths.Count - 1];
			}
			length = lengths[lengths.Count - 1];
			lastWaypoint = -1;
		}

		Vector3 Point(int seg, float u)
		{
			Vector3 p1 = wps[seg], p2 = wps[seg + 1];
			if (type == PathType.Linear)
			{
				return Vector3.LerpUnclamped(p1, p2, u);
			}
			Vector3 p0 = wps[Math.Max(seg - 1, 0)], p3 = wps[Math.Min(seg + 2, wps.Length - 1)];
			return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
		}

		// f is the eased progress; its whole part counts incremental loops, each shifting the path by its end minus its start.
		internal Vector3 Evaluate(Tween t, float f)
		{
			int k = (int)Math.Floor(f);
			if (k == f && k > 0)
			{
				k--;
			}
			float dist = (f - k) * length;
			int i = lengths.BinarySearch(dist);
			Vector3 pos;
			if (i >= 0)
			{
				pos = points[i];
			}
			else
			{
				i = ~i;
				pos = i >= points.Count ? points[points.Count - 1] : Vector3.Lerp(points[i - 1], points[i], (dist - lengths[i - 1]) / (lengths[i] - lengths[i - 1]));
			}
			int w = 0;
			while (w + 1 < wpLengths.Length && wpLengths[w + 1] <= dist + 0.0001f)
			{
				w++;
			}
			if (w != lastWaypoint)
			{
				lastWaypoint = w;
				t.onWaypointChange?.Invoke(w);
			}
			return pos + (wps[wps.Length - 1] - wps[0]) * k;
		}
	}
}
