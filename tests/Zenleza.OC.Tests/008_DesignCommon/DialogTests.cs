/*
 * Opens forms and controls whose layout, texts or images come from resources and closes them
 * again, so that missing resources show up as failures. It also checks that the property viewer
 * shows a bag built on AbstractDisplayProperties and that the bag's Title can be written through
 * its property descriptor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Tests.DesignCommon
{
    /// <summary>
    /// Opens the dialogs and controls whose layout or images come from resources (run under
    /// xvfb-run).
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// This is the smallest IHasNotes the notes editor needs: settable notes and a fixed text.
        /// </summary>
        private sealed class NotesHolder : IHasNotes
        {
            public string Notes { get; set; }
            public string Text { get { return "Notes"; } }
            public event EventHandler TextChanged;
        }

        /// <summary>
        /// The bag describes itself through _displayObject. Title is given its first value before
        /// Init() is called, and the test expects Title to be the only property it exposes.
        /// </summary>
        public class TitleProperties : AbstractDisplayProperties
        {
            public TitleProperties(CommandStack stack) : base(stack)
            {
                _displayObject = this;
                Title = "first";
                Init();
            }

            public string Title { get; set; }
        }

        /// <summary>
        /// DoEvents lets the form's load and layout handlers run, so resource errors surface before
        /// the form is closed and disposed.
        /// </summary>
        private static void ShowAndClose(Form form)
        {
            using (form)
            {
                form.Show();
                Application.DoEvents();
                form.Close();
            }
        }

        [Fact]
        public void FormsWithResourceLayout_OpenWithTheirTexts()
        {
            XmlEditorForm xmlEditor = new XmlEditorForm();
            Assert.Equal("XML Editor", xmlEditor.Text);
            ShowAndClose(xmlEditor);

            // The three resource dialogs share one configuration section named "ResourceDialogs".
            ConfigurationSection section = new ConfigurationSection(null, "ResourceDialogs");
            ShowAndClose(new ServerUserNamePasswordDialog(section));
            ShowAndClose(new SaveResourceDialog(section));
            // The search callback returns null, so no server is ever queried.
            ShowAndClose(new ResourceSelector((server, credentials, searchText) => null, null, section));
        }

        [Fact]
        public void NotesEditor_RendersMarkdownWithItsIcons()
        {
            using (Form form = new Form())
            {
                // The control is given both the notes holder and the form that hosts it.
                NotesEditorControl notes = new NotesEditorControl(new NotesHolder { Notes = "*note*" }, form);
                form.Controls.Add(notes);
                form.Show();
                Application.DoEvents();
                Assert.Equal("*note*", notes.Notes);
                form.Close();
            }
        }

        [Fact]
        public void PropertyViewer_ShowsAndWritesTheBagProperties()
        {
            TitleProperties bag = new TitleProperties(new CommandStack());
            System.ComponentModel.PropertyDescriptor title = ((System.ComponentModel.ICustomTypeDescriptor)bag).GetProperties()["Title"];
            Assert.NotNull(title);
            Assert.Single(bag.Properties);
            // Writing through the descriptor must change the bag's own Title property.
            title.SetValue(bag, "second");
            Assert.Equal("second", bag.Title);

            using (Form form = new Form())
            {
                PropertyViewerControl viewer = new PropertyViewerControl();
                form.Controls.Add(viewer);
                ToolStripItem[] items = { new ToolStripMenuItem("Save") };
                // The Save item is offered to the viewer under the "File" group name along with
                // the bag.
                viewer.SetDisplayedObjects(new object[] { bag }, new List<MultipleItemContainer<string, ToolStripItem[]>> { new MultipleItemContainer<string, ToolStripItem[]>("File", items) });
                form.Show();
                Application.DoEvents();
                // The viewer must put the bag itself into its grid and report exactly one
                // displayed object.
                Assert.Same(bag, viewer.PropertyGrid.SelectedObject);
                Assert.Equal(1, viewer.GetDisplayedObjects().Count);
                form.Close();
            }
        }
    }
}
