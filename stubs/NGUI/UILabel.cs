// Stand-in for NGUI's UILabel and UIFont: the label keeps its text and style and sizes itself by NGUIText's measures.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] bool mEncoding = true;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;

	bool mChanged = true;
	string mProcessedText = "";
	Vector2 mPrintedSize;
	int mFinalFontSize;

	public string text
	{
		get { return mText; }
		set { Change(ref mText, value ?? ""); }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { Change(ref mFont, value); }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { Change(ref mFontSize, Mathf.Clamp(value, 0, 256)); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { Change(ref mOverflow, value); }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		// In this stub, setting alignment, effectStyle or effectColor does not mark the label as
		// changed, and ProcessText uses none of them. NGUI's label marks itself changed for these,
		// so it is processed and redrawn again.
		set { mAlignment = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { Change(ref mSpacingX, value); }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { Change(ref mSpacingY, value); }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { Change(ref mMaxLineCount, value); }
	}

	public bool supportEncoding
	{
		get { return mEncoding; }
		set { Change(ref mEncoding, value); }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public override int width
	{
		get { ProcessText(); return mWidth; }
		set { if (mOverflow != Overflow.ResizeFreely) { mWidth = Mathf.Max(0, value); mChanged = true; } }
	}

	public override int height
	{
		get { ProcessText(); return mHeight; }
		set { if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) { mHeight = Mathf.Max(0, value); mChanged = true; } }
	}

	// The text as it is printed: wrapped to the width and cut to what fits.
	public string processedText
	{
		get { ProcessText(); return mProcessedText; }
	}

	public Vector2 printedSize
	{
		get { ProcessText(); return mPrintedSize; }
	}

	// The font size after ShrinkContent made the text fit.
	public int finalFontSize
	{
		get { ProcessText(); return mFinalFontSize; }
	}

	public override Object drawKey
	{
		get { return mFont; }
	}

	void Change<T>(ref T field, T value)
	{
		if (!Equals(field, value))
		{
			field = value;
			mChanged = true;
		}
	}

	public void MarkAsChanged()
	{
		mChanged = true;
	}

	public void ProcessText()
	{
		if (!mChanged)
			return;
		mChanged = false;
		bool free = mOverflow == Overflow.ResizeFreely;
		bool fitHeight = free || mOverflow == Overflow.ResizeHeight;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.maxLines = mMaxLineCount;
		NGUIText.encoding = mEncoding;
		NGUIText.rectWidth = free ? 1000000 : mWidth;
		NGUIText.rectHeight = fitHeight ? 1000000 : mHeight;
		for (int size = Mathf.Max(1, mFontSize); ; --size)
		{
			NGUIText.fontSize = size;
			mFinalFontSize = size;
			bool fits = NGUIText.WrapText(mText, out mProcessedText);
			if (fits || mOverflow != Overflow.ShrinkContent || size <= 1)
				break;
		}
		mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText);
		if (free)
			mWidth = Mathf.Max(2, Mathf.CeilToInt(mPrintedSize.x));
		if (fitHeight)
			mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrintedSize.y));
	}

	public override void MakePixelPerfect()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
		{
			NGUIText.fontSize = mFontSize;
			NGUIText.spacingX = mSpacingX;
			NGUIText.spacingY = mSpacingY;
			NGUIText.encoding = mEncoding;
			Vector2 size = NGUIText.CalculatePrintedSize(mText);
			SetDimensions(Mathf.Max(2, Mathf.CeilToInt(size.x)), Mathf.Max(2, Mathf.CeilToInt(size.y)));
		}
		mChanged = true;
	}
}

// A bitmap font asset; only its default size matters here.
public class UIFont : MonoBehaviour
{
	/// <summary>
	/// Here the default size is a plain stored value. NGUI's UIFont takes its default size from the
	/// font's own glyph data, or from its dynamic size for a dynamic font.
	/// </summary>
	[SerializeField] int mDefaultSize = 16;

	public int defaultSize
	{
		get { return mDefaultSize; }
		set { mDefaultSize = value; }
	}
}
