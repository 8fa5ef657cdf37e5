// Stand-in for NGUI's NGUIText: measures and wraps text; nothing is drawn, so a glyph is half the font size wide below U+1100 (Latin) and the full size above (CJK).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	public static int fontSize = 16;
	public static float spacingX = 0f;
	public static float spacingY = 0f;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int maxLines = 0;
	public static bool encoding = true;

	public static float GetGlyphWidth(char ch)
	{
		return ch < 0x1100 ? fontSize * 0.5f : fontSize;
	}

	// The length of the markup tag at index ([-], [b], [ff0000], [url=...] ...), or 0 when there is none.
	public static int ParseSymbol(string text, int index)
	{
		// NGUI's ParseSymbol takes the index by ref, moves it past a recognised tag and returns a
		// bool. This one leaves the index where it is and returns the tag's length, so each caller
		// skips the tag itself.
		if (text[index] != '[')
			return 0;
		int close = text.IndexOf(']', index + 1);
		if (close < 0)
			return 0;
		string s = text.Substring(index + 1, close - index - 1);
		switch (s)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "c": case "/c": case "sub": case "/sub": case "sup": case "/sup": case "/url":
				return s.Length + 2;
		}
		if (s.StartsWith("url="))
			return s.Length + 2;
		if (s.Length != 2 && s.Length != 6 && s.Length != 8)
			return 0;
		foreach (char c in s)
		{
			if (!Uri.IsHexDigit(c))
				return 0;
		}
		return s.Length + 2;
	}

	public static string StripSymbols(string text)
	{
		if (text == null)
			return null;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < text.Length; ++i)
		{
			int n = ParseSymbol(text, i);
			if (n > 0)
				i += n - 1;
			else
				sb.Append(text[i]);
		}
		return sb.ToString();
	}

	public static string EncodeColor(Color c)
	{
		Color32 c32 = c;
		return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
	}

	public static Color ParseColor(string text, int offset)
	{
		int v = System.Convert.ToInt32(text.Substring(offset, 6), 16);
		return new Color(((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
	}

	static float LineWidth(string line, out int glyphs)
	{
		float w = 0f;
		glyphs = 0;
		for (int i = 0; i < line.Length; ++i)
		{
			int n = encoding ? ParseSymbol(line, i) : 0;
			if (n > 0)
			{
				i += n - 1;
				continue;
			}
			w += GetGlyphWidth(line[i]) + (glyphs > 0 ? spacingX : 0f);
			++glyphs;
		}
		return w;
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text))
			return Vector2.zero;
		string[] lines = text.Split('\n');
		float w = 0f;
		foreach (string line in lines)
			w = Mathf.Max(w, LineWidth(line, out int g));
		return new Vector2(w, lines.Length * fontSize + (lines.Length - 1) * spacingY);
	}

	// Breaks text into lines of at most rectWidth (at spaces where it can, anywhere in CJK or long words) and
	// keeps at most maxLines and what fits in rectHeight. False when some text had to be dropped.
	public static bool WrapText(string text, out string finalText)
	{
		List<string> lines = new List<string>();
		foreach (string para in (text ?? "").Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			float w = 0f;
			int glyphs = 0;
			int lastSpace = -1;
			for (int i = 0; i < para.Length; ++i)
			{
				int n = encoding ? ParseSymbol(para, i) : 0;
				if (n > 0)
				{
					line.Append(para, i, n);
					i += n - 1;
					continue;
				}
				char c = para[i];
				if (glyphs > 0 && w + spacingX + GetGlyphWidth(c) > rectWidth)
				{
					string s = line.ToString();
					if (c == ' ')
					{
						lines.Add(s);
						line.Clear();
						w = 0f;
						glyphs = 0;
						lastSpace = -1;
						continue;
					}
					if (lastSpace >= 0 && c < 0x1100)
					{
						lines.Add(s.Substring(0, lastSpace));
						s = s.Substring(lastSpace + 1);
					}
					else
					{
						lines.Add(s);
						s = "";
					}
					line.Clear().Append(s);
					w = LineWidth(s, out glyphs);
					lastSpace = s.LastIndexOf(' ');
				}
				w += GetGlyphWidth(c) + (glyphs > 0 ? spacingX : 0f);
				++glyphs;
				line.Append(c);
				if (c == ' ')
					lastSpace = line.Length - 1;
			}
			lines.Add(line.ToString());
		}
		int limit = Mathf.Max(1, Mathf.FloorToInt((rectHeight + spacingY) / (fontSize + spacingY)));
		if (maxLines > 0 && maxLines < limit)
			limit = maxLines;
		bool fits = lines.Count <= limit;
		if (!fits)
			lines.RemoveRange(limit, lines.Count - limit);
		finalText = string.Join("\n", lines);
		return fits;
	}
}
