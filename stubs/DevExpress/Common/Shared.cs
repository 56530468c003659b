// Stand-in for DevExpress (not served by any registry): the small shared types that several
// parts of the suite use (appearance, formats, fonts, SVG images, repository items).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Drawing
{
    public enum DXFontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }

    public partial class DXFont
    {
        public DXFont(string name, float size) : this(name, size, DXFontStyle.Regular) { }
        public DXFont(string name, float size, DXFontStyle style) { Name = name; Size = size; Style = style; }
        public string Name { get; }
        public float Size { get; }
        public DXFontStyle Style { get; }
        public Font ToFont() => new Font(Name, Size, (FontStyle)(int)Style);
    }

    public partial class DXMargins
    {
        public DXMargins(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }
}

namespace DevExpress.Drawing.Printing
{
    public enum DXPaperKind { Letter = 1, A4 = 9 }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, Wrap, NoWrap }

    public struct PointFloat
    {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    /// <summary>Formats a bound value: FormatString is either a plain format ("d") or a composite one ("due {0:d}").</summary>
    public partial class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }

        public string Format(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (string.IsNullOrEmpty(FormatString)) return Convert.ToString(value);
            if (FormatString.Contains("{")) return string.Format(FormatString, value);
            return value is IFormattable f ? f.ToString(FormatString, null) : Convert.ToString(value);
        }
    }

    public partial class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public partial class TextOptions
    {
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>Colours and font of one painted element; FontStyleDelta is added to the base font.</summary>
    public partial class AppearanceObject
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        public int FontSizeDelta { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        /// <summary>The font to paint with: Font (or the fallback) with the deltas applied.</summary>
        public Font GetFont(Font fallback)
        {
            Font baseFont = Font ?? fallback ?? SystemFonts.DefaultFont;
            if (FontSizeDelta == 0 && FontStyleDelta == FontStyle.Regular) return baseFont;
            return new Font(baseFont.FontFamily, baseFont.Size + FontSizeDelta, baseFont.Style | FontStyleDelta);
        }

        public void Reset()
        {
            BackColor = Color.Empty; ForeColor = Color.Empty; Font = null; FontSizeDelta = 0; FontStyleDelta = FontStyle.Regular;
        }
    }

    public partial class ImageOptions
    {
        private Svg.SvgImage svgImage;
        /// <summary>Raised when SvgImage changes, so a control showing the image can refresh.</summary>
        public event EventHandler Changed;
        public Svg.SvgImage SvgImage { get => svgImage; set { svgImage = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Size SvgImageSize { get; set; }
        /// <summary>The image rendered at SvgImageSize (16x16 when unset), or null.</summary>
        public Image GetImage() => SvgImage?.Render(SvgImageSize.IsEmpty ? new Size(16, 16) : SvgImageSize);
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>A vector icon. No art ships with the stand-in: every image is a blank placeholder.</summary>
    public partial class SvgImage
    {
        public SvgImage(string key) { Key = key; }
        public string Key { get; }
        public Image Render(Size size) => new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Wraps the Graphics of a custom-draw event.</summary>
    public partial class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
        public Brush GetSolidBrush(Color color) => new SolidBrush(color);
        public void DrawString(string s, Font font, Brush foreBrush, Rectangle bounds, StringFormat format)
            => Graphics.DrawString(s, font, foreBrush, bounds, format);
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings shared by an editor and by grid columns that use it.</summary>
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        public bool AutoHeight { get; set; } = true;
        public string Name { get; set; }
        private bool readOnly;
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public event EventHandler PropertiesChanged;
        protected void OnPropertiesChanged() => PropertiesChanged?.Invoke(this, EventArgs.Empty);
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>The text a grid cell shows for a value.</summary>
        public virtual string GetDisplayText(object value) => value == null || value == DBNull.Value ? "" : Convert.ToString(value);
    }

    public partial class RepositoryItemCollection : List<RepositoryItem>
    {
    }
}
