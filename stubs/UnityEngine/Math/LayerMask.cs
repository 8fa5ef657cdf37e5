// Stand-in for Unity's UnityEngine.LayerMask (engine not rebuilt): a 32-bit layer mask, with layer names kept in a small table.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		// Unity's built-in layers, plus the game's own "NGUI" layer (its project settings are not in src; 8 is the first user layer).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 ? names[layer] : "";
		}

		public static int NameToLayer(string layerName)
		{
			if (!string.IsNullOrEmpty(layerName))
			{
				for (int i = 0; i < 32; i++)
				{
					if (names[i] == layerName)
					{
						return i;
					}
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}

		// Not Unity API: lets the player or a test name a layer, as the project's tag manager would.
		public static void SetLayerName(int layer, string layerName)
		{
			names[layer] = layerName ?? "";
		}
	}
}
