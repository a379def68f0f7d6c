/*
 * Builds the workflow editor's toolbar with Save, Move up and Move down push buttons. A single
 * shared instance loads the three icons into one 16x16, 32-bit ImageList when it is first used,
 * and every toolbar built afterwards shares that list. Button image indexes are positions in that
 * list, so the order of icon names in GetToolBarIcons must match the index constants.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;


namespace Zenleza.OC.OCMS.WorkflowEditor
{
    internal class ToolBarRepository
    {
        /// <summary>
        /// Positions of the button images in _images, in the same order as the icon names: save, up
        /// arrow, down arrow.
        /// </summary>
        private const int Button_WorkFlow_Save_Idx = 0;
        private const int Button_WorkFlow_MoveUp_Idx = 1;
        private const int Button_WorkFlow_MoveDown_Idx = 2;

        internal const int Icon_Save_Idx = 0;
        internal const int Icon_Up_Arrow_Idx = 1;
        internal const int Icon_Down_Arrow_Idx = 2;

        private ImageList _images;
        private Assembly _assembly;

        public static readonly ToolBarRepository Instance = new ToolBarRepository();

        /// <summary>
        /// Each call creates a new ToolBar, but all of them use the same _images list. ShowToolTips
        /// makes the button texts appear.
        /// </summary>
        public ToolBar GetWorkFlowEditorToolBar()
        {
            ToolBar tb = new ToolBar();

            tb.Buttons.AddRange(GetWorkFlowButtons());
            tb.ImageList = _images;
            tb.Location = new Point(0, 0);
            tb.ShowToolTips = true;
            tb.ButtonSize = new Size(23, 22);
            tb.Size = new Size(500, 28);

            return tb;
        }

        private ToolBarButton[] GetWorkFlowButtons()
        {
            ToolBarButton tbbSave = new ToolBarButton();
            tbbSave.ImageIndex = Button_WorkFlow_Save_Idx;
            tbbSave.ToolTipText = "Save workflow";
            tbbSave.Style = ToolBarButtonStyle.PushButton;

            ToolBarButton tbbMoveUp = new ToolBarButton();
            tbbMoveUp.ImageIndex = Button_WorkFlow_MoveUp_Idx;
            tbbMoveUp.ToolTipText = "Move up";
            tbbMoveUp.Style = ToolBarButtonStyle.PushButton;

            ToolBarButton tbbMoveDown = new ToolBarButton();
            tbbMoveDown.ImageIndex = Button_WorkFlow_MoveDown_Idx;
            tbbMoveDown.ToolTipText = "Move down";
            tbbMoveDown.Style = ToolBarButtonStyle.PushButton;

            return new ToolBarButton[] { tbbSave, tbbMoveUp, tbbMoveDown };
        }

        private void loadImages()
        {
            _images = new ImageList();
            _images.ImageSize = new Size(16, 16);
            _images.ColorDepth = ColorDepth.Depth32Bit;
            Icon[] icons = GetToolBarIcons();
            foreach (Icon i in icons)
                _images.Images.Add(i);
        }

        private Icon[] GetToolBarIcons()
        {
            return IconFactory.Instance.GetIcon(new string[] { "Save.ico", "Arrow_up_16.ico", "Arrow_down_16.ico" });
        }

        /// <summary>
        /// Private so that Instance is the only object. The images are loaded here, before any
        /// toolbar can take _images.
        /// </summary>
        private ToolBarRepository()
        {
            _assembly = Assembly.GetAssembly(typeof(ToolBarRepository));
            loadImages();
        }
    }
}
