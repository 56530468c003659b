// Stand-in for DevExpress's image combo box settings (not served by any registry), as grid columns
// use them: a cell shows the description (and the image, if the SmallImages collection has one) of
// the item whose value equals the cell's value.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
    }

    public class ImageComboBoxItemCollection : List<ImageComboBoxItem>
    {
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemImageComboBox : RepositoryItem
    {
        private readonly Dictionary<int, Image> images = new Dictionary<int, Image>();

        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        /// <summary>The item images (an SvgImageCollection), by ImageIndex.</summary>
        public object SmallImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }

        private ImageComboBoxItem Find(object value) => Items.Find(i => Equals(i.Value, value));

        public override string GetDisplayText(object value) => Find(value)?.Description ?? base.GetDisplayText(value);

        /// <summary>The image of the value's item, or null when the collection has none.</summary>
        internal Image GetImage(object value)
        {
            ImageComboBoxItem item = Find(value);
            if (item == null || !(SmallImages is SvgImageCollection collection)) return null;
            if (!images.TryGetValue(item.ImageIndex, out Image image) && (image = collection.GetImage(item.ImageIndex)) != null)
            {
                images[item.ImageIndex] = image;
            }

            return image;
        }
    }
}
