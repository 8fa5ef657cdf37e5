// Stand-in for SLua's attributes: CustomLuaClass (export marker) and LuaBinder (a binder list and its order).
using System;

namespace SLua
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	public class CustomLuaClassAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class LuaBinderAttribute : Attribute
	{
		public int order;

		public LuaBinderAttribute(int order)
		{
			this.order = order;
		}
	}
}
