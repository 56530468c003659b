// Stand-in for DevExpress XtraPrinting's preview window (not served by any registry): shows
// pages drawn in hundredths of an inch (device units at 100 dpi) as images, one under the other, with a Print button.
// (WinForms' PrintPreviewDialog needs an installed printer under Mono, so it is not used.)
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    internal sealed class PagePreview : Form
    {
        /// <summary>Shows pageCount pages of pageSize (hundredths of an inch); drawPage(g, index) draws one in those units.</summary>
        internal static void ShowPages(IWin32Window owner, string title, Size pageSize, int pageCount, Action<Graphics, int> drawPage)
        {
            using (var form = new PagePreview(title, pageSize, pageCount, drawPage))
            {
                form.ShowDialog(owner);
            }
        }

        private PagePreview(string title, Size pageSize, int pageCount, Action<Graphics, int> drawPage)
        {
            Text = title + " - Print Preview";
            StartPosition = FormStartPosition.CenterScreen;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            Size = new Size(Math.Min(pageSize.Width + 80, screen.Width), Math.Min(pageSize.Height + 120, screen.Height));
            var pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
            for (int i = 0; i < pageCount; i++)
            {
                // At 100 dpi a pixel is a hundredth of an inch, as on a printer's page (GraphicsUnit.Display).
                var bmp = new Bitmap(pageSize.Width, pageSize.Height);
                bmp.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    drawPage(g, i);
                }
                pages.Controls.Add(new PictureBox { Image = bmp, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(12), Name = "page" + (i + 1) });
            }
            var print = new Button { Text = "Print...", Dock = DockStyle.Top, Height = 30 };
            print.Click += (s, e) => Print(pageSize, pageCount, drawPage);
            Controls.Add(pages);
            Controls.Add(print);
        }

        private void Print(Size pageSize, int pageCount, Action<Graphics, int> drawPage)
        {
            try
            {
                using (var doc = new PrintDocument { DocumentName = Text })
                using (var dlg = new PrintDialog { Document = doc, UseEXDialog = true })
                {
                    doc.DefaultPageSettings.PaperSize = new PaperSize("Page", Math.Min(pageSize.Width, pageSize.Height), Math.Max(pageSize.Width, pageSize.Height));
                    doc.DefaultPageSettings.Landscape = pageSize.Width > pageSize.Height;
                    int index = 0;
                    doc.PrintPage += (s, e) =>
                    {
                        drawPage(e.Graphics, index);
                        e.HasMorePages = ++index < pageCount;
                    };
                    if (dlg.ShowDialog(this) == DialogResult.OK) doc.Print();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
