// Stand-in for DevExpress (not served by any registry): the utility types the module uses —
// icon collections and rendering, the icon gallery, skin colours, menu/style interfaces, and
// placeholder types for namespaces that are only imported.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum Locations { Default, Left, Top, Right, Bottom }

    /// <summary>Named SVG images, looked up by index or key (e.g. the icons of an image combo box).</summary>
    public class SvgImageCollection : Component, ISupportInitialize
    {
        private readonly List<KeyValuePair<string, Svg.SvgImage>> items = new List<KeyValuePair<string, Svg.SvgImage>>();

        public SvgImageCollection() { }
        public SvgImageCollection(IContainer container) { container?.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);

        public void Add(string key, Svg.SvgImage image) => items.Add(new KeyValuePair<string, Svg.SvgImage>(key, image));

        /// <summary>The image at index rendered at ImageSize, or null.</summary>
        public Image GetImage(int index) => index >= 0 && index < items.Count ? items[index].Value?.Render(ImageSize) : null;

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>Renders an SvgImage to a bitmap (16x16 times the scale factor).</summary>
    public class SvgBitmap
    {
        private readonly SvgImage image;
        private SvgBitmap(SvgImage image) { this.image = image; }

        public static SvgBitmap Create(SvgImage image) => new SvgBitmap(image);

        public Image Render(Design.ISvgPaletteProvider palette, double scaleFactor, DefaultBoolean a, DefaultBoolean b)
        {
            int side = Math.Max(1, (int)Math.Round(16 * scaleFactor));
            return image.Render(new Size(side, side));
        }
    }
}

namespace DevExpress.Utils.Design
{
    /// <summary>Colour palette for SVG rendering; the stand-in's images are blank, so it is never read.</summary>
    public interface ISvgPaletteProvider { }
}

namespace DevExpress.Utils.Text
{
    /// <summary>Placeholder: the namespace is imported but nothing in it is used.</summary>
    public static class NamespacePlaceholder { }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>Supplies context menus to editors; the stand-in's editors use their own.</summary>
    public interface IDXMenuManager { }
}

namespace DevExpress.Images
{
    /// <summary>The built-in icon gallery. No art ships with the stand-in: every key answers a blank image.</summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();

        public Utils.Svg.SvgImage GetSvgImage(string key) => new Utils.Svg.SvgImage(key);
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Named colours of the current skin.</summary>
    public class DXSkinColors
    {
        public static class ForeColors
        {
            public static Color DisabledText => SystemColors.GrayText;
            public static Color Critical => Color.FromArgb(209, 52, 56);
            public static Color Information => Color.FromArgb(0, 120, 212);
        }

        public static class FillColors
        {
            public static Color Danger => Color.FromArgb(232, 17, 35);
            public static Color Warning => Color.FromArgb(255, 185, 0);
            public static Color Primary => Color.FromArgb(0, 120, 212);
            public static Color Question => Color.FromArgb(0, 153, 188);
        }
    }
}
