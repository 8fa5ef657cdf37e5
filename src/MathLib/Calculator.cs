/*
 * Evaluates a formula string by recursive descent with one shared position index passed by ref.
 * ParseAdd handles + and -, ParseMul handles * / and %, ParseUnary handles signs and ^, and
 * ParsePrimary reads numbers, parenthesised groups, names and calls, each recursing back into
 * ParseAdd for nested expressions. Eat and SkipSpace skip whitespace before every token. Bare
 * names go to FunctionParser.Instance.GetVariable and names followed by "(" go to CallFunction.
 * Malformed input throws a FormatException that carries the character position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MathLib
{
	/// <summary>
	/// 公式计算器
	/// 支持数字、+ - * / % ^（右结合 优先于负号）、括号、负号、变量和函数调用 如 "-(atk+2)*lv^2/max(def,1)"
	/// 变量和函数交给FunctionParser取值；每次计算的状态都是局部的，取变量时可以再次计算公式
	/// </summary>
	public class Calculator
	{
		public static readonly Calculator Instance = new Calculator();

		public double CalculateByString(string express)
		{
			int pos = 0;
			double value = ParseAdd(express, ref pos);
			SkipSpace(express, ref pos);
			// Input left over after a complete expression is an error. For "1 2", ParseAdd stops
			// after the 1, SkipSpace moves to index 2, and the exception reports position 2.
			if (pos < express.Length)
			{
				throw Error(express, pos);
			}
			return value;
		}

		// 加减
		private double ParseAdd(string s, ref int pos)
		{
			double value = ParseMul(s, ref pos);
			while (true)
			{
				if (Eat(s, ref pos, '+'))
				{
					value += ParseMul(s, ref pos);
				}
				else if (Eat(s, ref pos, '-'))
				{
					value -= ParseMul(s, ref pos);
				}
				else
				{
					return value;
				}
			}
		}

		// 乘除取余
		private double ParseMul(string s, ref int pos)
		{
			double value = ParseUnary(s, ref pos);
			while (true)
			{
				if (Eat(s, ref pos, '*'))
				{
					value *= ParseUnary(s, ref pos);
				}
				else if (Eat(s, ref pos, '/'))
				{
					// Division and remainder follow double rules, so dividing by zero gives
					// Infinity or NaN rather than an exception.
					value /= ParseUnary(s, ref pos);
				}
				else if (Eat(s, ref pos, '%'))
				{
					value %= ParseUnary(s, ref pos);
				}
				else
				{
					return value;
				}
			}
		}

		// 正负号
		private double ParseUnary(string s, ref int pos)
		{
			if (Eat(s, ref pos, '-'))
			{
				// The sign recurses before any ^ is read, so the power binds tighter: "-2^2"
				// evaluates as -(2^2) = -4.
				return -ParseUnary(s, ref pos);
			}
			if (Eat(s, ref pos, '+'))
			{
				return ParseUnary(s, ref pos);
			}
			double value = ParsePrimary(s, ref pos);
			if (Eat(s, ref pos, '^'))
			{
				// The exponent is parsed by ParseUnary again, which makes ^ right-associative and
				// lets it take a sign. "2^3^2" is 2^9 = 512, and "2^-1" is 0.5.
				value = Math.Pow(value, ParseUnary(s, ref pos));
			}
			return value;
		}

		// 数字、括号、变量、函数
		private double ParsePrimary(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (Eat(s, ref pos, '('))
			{
				double value = ParseAdd(s, ref pos);
				if (!Eat(s, ref pos, ')'))
				{
					throw Error(s, pos);
				}
				return value;
			}
			int start = pos;
			if (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.'))
			{
				// Digits and dots are scanned in any mix, so "1.2.3" is collected here and then
				// rejected by TryParse at its start position.
				while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.'))
				{
					pos++;
				}
				// The exponent is consumed only when a digit follows "e" or its sign. In "2e" the
				// 'e' is left unread, and CalculateByString then fails on it.
				if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E'))
				{
					int e = pos + 1;
					if (e < s.Length && (s[e] == '+' || s[e] == '-'))
					{
						e++;
					}
					if (e < s.Length && char.IsDigit(s[e]))
					{
						pos = e;
						while (pos < s.Length && char.IsDigit(s[pos]))
						{
							pos++;
						}
					}
				}
				double number;
				if (!double.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					throw Error(s, start);
				}
				return number;
			}
			if (pos < s.Length && (char.IsLetter(s[pos]) || s[pos] == '_'))
			{
				// Dots are allowed after the first character, so "hero.atk" reaches GetVariable as
				// a single name.
				while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '.'))
				{
					pos++;
				}
				string name = s.Substring(start, pos - start);
				if (!Eat(s, ref pos, '('))
				{
					return FunctionParser.Instance.GetVariable(name);
				}
				List<double> args = new List<double>();
				// "f()" produces an empty argument array, and CallFunction rejects that.
				if (!Eat(s, ref pos, ')'))
				{
					do
					{
						args.Add(ParseAdd(s, ref pos));
					}
					while (Eat(s, ref pos, ','));
					if (!Eat(s, ref pos, ')'))
					{
						throw Error(s, pos);
					}
				}
				return FunctionParser.Instance.CallFunction(name, args.ToArray());
			}
			throw Error(s, pos);
		}

		// 跳过空白后 下一个字符是c时吃掉它
		private static bool Eat(string s, ref int pos, char c)
		{
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == c)
			{
				pos++;
				return true;
			}
			return false;
		}

		private static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		private static FormatException Error(string s, int pos)
		{
			return new FormatException("公式格式错误：\"" + s + "\" 第" + pos + "个字符");
		}
	}
}
