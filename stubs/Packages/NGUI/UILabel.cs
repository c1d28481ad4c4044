// Stand-in for NGUI's UILabel: holds text and font settings, measures the text roughly (0.6 x font size a character, font size + spacingY a line); ProcessTextExternal, when set, gives processedText.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Effect { None, Shadow, Outline, Outline8 }
    public static class KJHCGIDFAFF
    {
        public const Effect None = Effect.None;
        public const Effect Shadow = Effect.Shadow;
        public const Effect Outline = Effect.Outline;
    }

    public static Func<string, string> ProcessTextExternal;

    public string mText = "";
    public int mFontSize = 16;
    public UIFont mFont;
    public FontStyle mFontStyle = FontStyle.Normal;
    public Effect mEffectStyle = Effect.None;
    public Overflow mOverflow = Overflow.ShrinkContent;
    public int mSpacingY;
    public int mMaxLineCount;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public string GBHBIODJFCD { get { return text; } set { text = value; } }
    public string Text { get { return text; } set { text = value; } }
    public string processedText { get { return ProcessTextExternal != null ? ProcessTextExternal(mText) : mText; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public int NOFMIPKAAKE { get { return fontSize; } set { fontSize = value; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public UIFont DBONIAGGJME { get { return bitmapFont; } set { bitmapFont = value; } }
    public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
    public FontStyle CNGOOOJNCKG { get { return fontStyle; } set { fontStyle = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Effect JGLEDDFLAEH { get { return effectStyle; } set { effectStyle = value; } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
    public int MEJHAGDCJDL { get { return spacingY; } set { spacingY = value; } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
    public bool multiLine { get { return mMaxLineCount != 1; } set { mMaxLineCount = value ? 0 : 1; } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = Mathf.Max(0, value); } }
    public int maxLineWidth { get { return width; } set { width = value; } }
    public int maxLineHeight { get { return height; } set { height = value; } }

    // Resizing labels take their size from the printed text.
    public override int width
    {
        get { return mOverflow == Overflow.ResizeFreely ? Mathf.CeilToInt(printedSize.x) : mWidth; }
        set { mWidth = value; }
    }
    public override int height
    {
        get { return mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight ? Mathf.CeilToInt(printedSize.y) : mHeight; }
        set { mHeight = value; }
    }

    public Vector2 printedSize
    {
        get
        {
            string s = CameraLookup.StripSymbols(processedText) ?? "";
            if (s.Length == 0) return Vector2.zero;
            float cw = mFontSize * 0.6f;
            int perLine = mOverflow == Overflow.ResizeFreely ? int.MaxValue : Mathf.Max(1, (int)(mWidth / cw));
            int lines = 0, longest = 0;
            foreach (string line in s.Split('\n'))
            {
                lines += line.Length == 0 ? 1 : (line.Length - 1) / perLine + 1;
                longest = Mathf.Max(longest, Mathf.Min(line.Length, perLine));
            }
            if (mMaxLineCount > 0 && lines > mMaxLineCount) lines = mMaxLineCount;
            float h = lines * (mFontSize + mSpacingY) - mSpacingY;
            // NGUI's ShrinkContent lowers the font size and ClampContent cuts off the text; this
            // stub only caps the reported height at mHeight and leaves fontSize unchanged.
            if (mOverflow == Overflow.ClampContent || mOverflow == Overflow.ShrinkContent) h = Mathf.Min(h, mHeight);
            return new Vector2(longest * cw, h);
        }
    }
    public Vector2 PrintedSize { get { return printedSize; } }
    public Vector2 relativeSize { get { return printedSize; } }
    public override Vector2 LPLCIINLDLF { get { return printedSize; } }
}
