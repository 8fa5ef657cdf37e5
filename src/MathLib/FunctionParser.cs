/*
 * Resolves the names in a Calculator formula. A variable goes first to the _GetVariable event and,
 * when nothing is subscribed, to the Lua function calleFun, whose result is converted to double. A
 * function call is looked up by its lower-cased name in a fixed table of math lambdas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SLua;

namespace MathLib
{
	/// <summary>
	/// 公式中变量与函数的取值
	/// 变量：先问_GetVariable事件，没有注册时调用Lua函数calleFun(变量名)
	/// 函数：常用数学函数 abs sqrt floor ceil round min max pow log exp sin cos tan
	/// </summary>
	public class FunctionParser
	{
		public static readonly FunctionParser Instance = new FunctionParser();

		//变量取值事件
		public event Func<string, double> _GetVariable;

		//Lua取值函数 calleFun.call(变量名)返回数值
		public LuaFunction calleFun;

		/// <summary>
		/// Most entries read only a[0] and ignore any extra arguments. min and max use every
		/// argument, and log takes an optional second argument as its base.
		/// </summary>
		private Dictionary<string, Func<double[], double>> _functions = new Dictionary<string, Func<double[], double>>
		{
			{ "abs", a => Math.Abs(a[0]) },
			{ "sqrt", a => Math.Sqrt(a[0]) },
			{ "floor", a => Math.Floor(a[0]) },
			{ "ceil", a => Math.Ceiling(a[0]) },
			{ "round", a => Math.Round(a[0], MidpointRounding.AwayFromZero) },
			{ "min", a => a.Min() },
			{ "max", a => a.Max() },
			{ "pow", a => Math.Pow(a[0], a[1]) },
			{ "log", a => a.Length > 1 ? Math.Log(a[0], a[1]) : Math.Log(a[0]) },
			{ "exp", a => Math.Exp(a[0]) },
			{ "sin", a => Math.Sin(a[0]) },
			{ "cos", a => Math.Cos(a[0]) },
			{ "tan", a => Math.Tan(a[0]) },
		};

		public double GetVariable(string name)
		{
			if (_GetVariable != null)
			{
				// With several handlers subscribed, the multicast delegate returns only the last
				// handler's value.
				return _GetVariable(name);
			}
			if (calleFun != null)
			{
				return Convert.ToDouble(calleFun.call(name));
			}
			throw new ArgumentException("公式变量没有取值方法：" + name);
		}

		public double CallFunction(string name, double[] args)
		{
			Func<double[], double> fun;
			if (!_functions.TryGetValue(name.ToLowerInvariant(), out fun))
			{
				throw new ArgumentException("公式中未知的函数：" + name);
			}
			// This check guarantees that every table entry can read a[0].
			if (args.Length == 0)
			{
				throw new ArgumentException("公式函数缺少参数：" + name);
			}
			return fun(args);
		}
	}
}
