// Stand-in for DOTween Pro's DOTweenPath: only the Lua binding list names it (src/SLua/BindCustom.cs); nothing in src uses it, so it has no members.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
	}
}
