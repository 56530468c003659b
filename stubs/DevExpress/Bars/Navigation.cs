// Stand-in for DevExpress (not served by any registry): the accordion navigation control,
// shown as a tree of group headers and clickable items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
    public enum ElementStyle { Group, Item }
    public enum ScrollBarMode { Default, Auto, Touch, Fluent, Hidden }

    public delegate void ElementClickEventHandler(object sender, ElementClickEventArgs e);

    public class ElementClickEventArgs : EventArgs
    {
        public ElementClickEventArgs(AccordionControlElement element) { Element = element; }
        public AccordionControlElement Element { get; }
    }

    public class AccordionControlElementCollection : List<AccordionControlElement>
    {
    }

    /// <summary>A group header (Style Group, holding Elements) or a clickable item; Text changes show at once.</summary>
    public class AccordionControlElement : Component
    {
        private string text = "";
        private bool expanded;

        public AccordionControlElementCollection Elements { get; } = new AccordionControlElementCollection();
        /// <summary>
        /// ImageOptions is never read by the control in this stub, so elements show no image,
        /// unlike DevExpress, where an element's image is drawn beside its text.
        /// </summary>
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public ElementStyle Style { get; set; }
        public string Name { get; set; }
        public string Hint { get; set; }
        public string Text { get => text; set { text = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool Expanded { get => expanded; set { expanded = value; Changed?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler Changed;
    }

    /// <summary>
    /// The accordion: group headers in bold with their items below; clicking an element raises
    /// ElementClick (a header also expands or collapses), and the selected item is highlighted.
    /// </summary>
    public class AccordionControl : Control, ISupportInitialize
    {
        private readonly TreeView tree = new TreeView
        {
            Dock = DockStyle.Fill, FullRowSelect = true, ShowLines = false, ShowRootLines = false, HideSelection = false,
            ItemHeight = 26, BorderStyle = BorderStyle.None, ShowNodeToolTips = true, Indent = 12
        };
        private readonly Dictionary<AccordionControlElement, TreeNode> nodes = new Dictionary<AccordionControlElement, TreeNode>();

        public AccordionControl()
        {
            Controls.Add(tree);
            tree.BeforeSelect += (s, e) => e.Cancel = ((AccordionControlElement)e.Node.Tag).Style == ElementStyle.Group;
            tree.NodeMouseClick += Tree_NodeMouseClick;
            tree.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && tree.SelectedNode != null)
                    ElementClick?.Invoke(this, new ElementClickEventArgs((AccordionControlElement)tree.SelectedNode.Tag));
            };
        }

        public AccordionControlElementCollection Elements { get; } = new AccordionControlElementCollection();
        /// <summary>
        /// ScrollBarMode is stored but never read, so it leaves the tree's scroll bars unchanged,
        /// unlike DevExpress, where it sets the scroll bar style.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }
        public event ElementClickEventHandler ElementClick;

        /// <summary>Marks element as the selected one.</summary>
        public void SelectElement(AccordionControlElement element)
        {
            if (element != null && nodes.TryGetValue(element, out TreeNode node) && element.Style != ElementStyle.Group)
                tree.SelectedNode = node;
        }

        public void BeginInit() { }

        public void EndInit()
        {
            tree.Nodes.Clear();
            nodes.Clear();
            // The tree is built only here, so elements added to Elements or to a group after
            // EndInit stay hidden until EndInit runs again, unlike DevExpress, where the control
            // shows collection changes at once.
            AddNodes(tree.Nodes, Elements);
        }

        private void AddNodes(TreeNodeCollection target, IEnumerable<AccordionControlElement> elements)
        {
            foreach (AccordionControlElement element in elements)
            {
                var node = new TreeNode { Tag = element };
                nodes[element] = node;
                target.Add(node);
                AddNodes(node.Nodes, element.Elements);
                element.Changed += (s, e) => ShowElement(node);
                ShowElement(node);
            }
        }

        private void ShowElement(TreeNode node)
        {
            var element = (AccordionControlElement)node.Tag;
            node.Text = element.Text;
            node.ToolTipText = element.Hint ?? "";
            if (element.Style == ElementStyle.Group) node.NodeFont = new Font(Font, FontStyle.Bold);
            if (element.Expanded && !node.IsExpanded) node.Expand();
            else if (!element.Expanded && node.IsExpanded) node.Collapse();
        }

        private void Tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            var element = (AccordionControlElement)e.Node.Tag;
            if (element.Style == ElementStyle.Group) element.Expanded = !e.Node.IsExpanded;
            ElementClick?.Invoke(this, new ElementClickEventArgs(element));
        }
    }
}
