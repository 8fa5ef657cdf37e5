/*
 * The text setter stores the raw string and, when a UILabel is on the same object, writes Format's
 * result to it. Format runs keyword replacement first, so tags produced by it are converted too.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameFrameWork
{
	/// <summary>
	/// 富文本标签（挂在UILabel上）
	/// 设置text时把聊天语法转成NGUI文字：注册的关键词替换、[#Cn]颜色、[#CEND]、[#BR]换行、[#LINK(参数)]文字[#LEND]链接
	/// </summary>
	public class RichLabel : MonoBehaviour
	{
		private string _text = string.Empty;
		private UILabel _label;

		public string text
		{
			get { return _text; }
			set
			{
				_text = value ?? string.Empty;
				if (_label == null)
				{
					_label = GetComponent<UILabel>();
				}
				if (_label != null)
				{
					_label.text = Format(_text);
				}
			}
		}

		private string Format(string value)
		{
			RichLabelManager manager = RichLabelManager.intance;
			value = manager.TransString(value, null);
			value = RichLabelManager.colorReg.Replace(value, (Match m) => "[" + manager.GetColorById(m.Value) + "]");
			value = RichLabelManager.colorEndReg.Replace(value, "[-]");
			value = RichLabelManager.brReg.Replace(value, "\n");
			// Group 1 keeps the closing parenthesis, which TrimEnd drops: [#LINK(abc)]go[#LEND]
			// becomes [url=abc]go[/url].
			value = Regex.Replace(value, @"\[#LINK\((.+?\))\](.*?)\[#LEND\]", (Match m) => "[url=" + m.Groups[1].Value.TrimEnd(')') + "]" + m.Groups[2].Value + "[/url]");
			return value;
		}
	}
}
