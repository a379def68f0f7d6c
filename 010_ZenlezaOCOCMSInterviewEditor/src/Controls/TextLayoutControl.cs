/*
 * A Windows Forms user control that shows a page's build table as editable rich text and sets its
 * own Text to a backslash-separated path made from the page and its ancestors. The page
 * constructor loads the table text, sites the page's layout element in a new container and hooks
 * resizing. It also subscribes to the page's description, text and parent changes so the path is
 * rebuilt. GetBuildTableText returns the text box contents as edited, not the page's stored table.
 */
using System;
using System.Windows.Forms;
using System.Text;

using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.OCMS.InterviewEditor.Controls
{
    public class TextLayoutControl : UserControl
    {
        private IPage _page;
        private System.ComponentModel.IContainer components;
        private Panel panelParent;
        private RichTextBox BuildTableText;

        /// <summary>
        /// Builds only the child controls and leaves _page null; all page-dependent setup happens
        /// in the other constructor.
        /// </summary>
        public TextLayoutControl()
        {
            InitializeComponent();
        }

        public TextLayoutControl(IPage page)
            : this()
        {
            this._page = page;
            // The casts assume the page also implements ILayoutableContainer and INode; if it does
            // not, the constructor throws InvalidCastException.
            this.BuildTableText.Text = ((ILayoutableContainer)this._page).BuildTable;
            // The page's layout is sited as the graphical editor's design surface sites it; the
            // commands that add, remove and convert the page's elements work in its container.
            new System.ComponentModel.Container().Add((System.ComponentModel.IComponent)((ILayoutableContainer)this._page).CoreLayoutElement);
            this.SizeChanged += new EventHandler(this.onSizeChanged);

            // Sets the caption once before subscribing, so it is correct even if no change event
            // ever fires.
            this._UpdateText();
            ((Design.Interview.Business.Nodes.INode)_page).DescriptionChanged += new EventHandler(this.OnItemMovedOrRenamed);
            ((Design.Interview.Business.Nodes.INode)_page).TextChanged += new EventHandler(this.OnItemMovedOrRenamed);
            ((Design.Interview.Business.Nodes.INode)_page).ParentChanged += new EventHandler<Design.Interview.Business.Services.NodeEventArgs>(this._page_ParentChanged);
        }

        private void OnItemMovedOrRenamed(object sender, EventArgs e)
        {
            this._UpdateText();
        }

        private void _page_ParentChanged(object sender, Design.Interview.Business.Services.NodeEventArgs args)
        {
            // A move changes the ancestor chain, so it rebuilds the caption the same way a rename
            // does.
            this.OnItemMovedOrRenamed(sender, args);
        }

        public string GetBuildTableText()
        {
            return BuildTableText.Text;
        }

        protected void onSizeChanged(object sender, EventArgs ev)
        {
            System.Drawing.Size newSize = this.Size;
            // At the designed 659x627 size this gives a height of 614 (from 614.46) and a width of
            // 646 (from 645.82).
            newSize.Height = Convert.ToInt32(newSize.Height * 0.98);
            newSize.Width = Convert.ToInt32(newSize.Width * 0.98);
            this.panelParent.Size = newSize;
            this.BuildTableText.Size = newSize;
        }

        /// <summary>
        /// Prepends each ancestor's Description, or its Text when the description is empty, plus a
        /// backslash. For example, "Root" &gt; "Section" &gt; "Intro" gives "Root\Section\Intro".
        /// An ancestor with neither value still adds its backslash, giving "\Section\Intro".
        /// </summary>
        private void _UpdateText()
        {
            StringBuilder controlName = new StringBuilder();
            controlName.Append(((Design.Interview.Business.Nodes.INode)_page).Description);
            Design.Interview.Business.Nodes.INode parent = ((Design.Interview.Business.Nodes.INode)_page).Parent;
            while ((object)parent != null)
            {
                controlName.Insert(0, "\\");
                if (parent.Description != null && parent.Description != string.Empty)
                    controlName.Insert(0, parent.Description);
                else if (parent.Text != null && parent.Text != string.Empty)
                    controlName.Insert(0, parent.Text);
                parent = parent.Parent;
            }
            this.Text = controlName.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is added before the panel, so it sits in front of it at the same origin.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelParent = new Panel();
            this.BuildTableText = new RichTextBox();
            this.SuspendLayout();
            // 
            // panelParent
            // 
            this.panelParent.AutoScroll = true;
            this.panelParent.AutoSize = true;
            this.panelParent.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelParent.Location = new System.Drawing.Point(0, 0);
            this.panelParent.Name = "panelParent";
            this.panelParent.Size = new System.Drawing.Size(0, 0);
            this.panelParent.TabIndex = 1;
            // 
            // BuildTableText
            // 
            this.BuildTableText.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BuildTableText.Location = new System.Drawing.Point(0, 0);
            this.BuildTableText.Name = "BuildTableText";
            this.BuildTableText.Size = new System.Drawing.Size(656, 624);
            this.BuildTableText.TabIndex = 3;
            this.BuildTableText.Text = "";
            // 
            // TextLayoutControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.BuildTableText);
            this.Controls.Add(this.panelParent);
            this.Name = "TextLayoutControl";
            this.Size = new System.Drawing.Size(659, 627);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
