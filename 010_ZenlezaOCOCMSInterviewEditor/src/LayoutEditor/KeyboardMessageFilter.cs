using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenleza.OC.OCMS.InterviewEditor.LayoutEditor
{
    /// <summary>
    /// Message filter class designed to intercept basic keyboard events and use them
    /// to affect the behaviour of this surface.
    /// </summary>
    public class KeyboardMessageFilter : IMessageFilter
    {
        // Windows key down message.
        private const int WmKeyDown = 0x0100;

        // Host service reference.
        private IDesignerHost m_host;

        // Reference to the host control.
        private readonly Control m_hostControl;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="host">Our design host.</param>
        /// <param name="hostControl">The hosting control.</param>
        public KeyboardMessageFilter(IDesignerHost host, Control hostControl)
        {
            // Make sure both parameters aren't null.
            if (host == null)
            {
                // The designer host supplies the menu command service on each key press.
                throw new ArgumentNullException("host");
            }
            if (hostControl == null)
            {
                throw new ArgumentNullException("hostControl");
            }
                
            // Set the members from the parameters.
            m_host = host;
            m_hostControl = hostControl;
        }

        /// <summary>
        /// Filters the messages, take arrow key only and convert them to MenuCommands so layout
        /// controls get the arrow commands.
        /// </summary>
        /// <param name="m">The message messing to be filtered.</param>
        /// <returns>True if the message should be filtered false otherwise.</returns>
        public bool PreFilterMessage(ref Message m)
        {
            // Don't route messages if our host doesn't have focus!
            if (m.Msg == WmKeyDown && m_hostControl.ContainsFocus)
            {
                // Get the menu service.
                IMenuCommandService mcs = m_host.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                // Make sure it's not null, if it is then it means we wont be able to translate the message.
                if (mcs != null)
                {
                    // The virtual key code is combined with the modifier state, so only plain or
                    // Shift arrow presses match. For example, Up is 0x26 and with Shift it becomes
                    // 0x10026. Ctrl or Alt combinations match no case and pass through.
                    switch (m.WParam.ToInt32() | (int)Control.ModifierKeys)
                    {
                        case (int)Keys.Up :
                            // Returning true swallows the key, so the focused control never sees
                            // the arrow press.
                            mcs.GlobalInvoke(MenuCommands.KeyMoveUp);
                            // Message handled return true.
                            return true;
                        case (int)Keys.Down:
                            mcs.GlobalInvoke(MenuCommands.KeyMoveDown);
                            // Message handled return true.
                            return true;
                        case (int)Keys.Right:
                            mcs.GlobalInvoke(MenuCommands.KeyMoveRight);
                            // Message handled return true.
                            return true;
                        case (int)Keys.Left:
                            mcs.GlobalInvoke(MenuCommands.KeyMoveLeft);
                            // Message handled return true.
                            return true;

                        // Shift with an arrow resizes the selection instead of moving it.
                        case (int)(Keys.Shift | Keys.Up):
                            mcs.GlobalInvoke(MenuCommands.KeySizeHeightDecrease);
                            return true;

                        case (int)(Keys.Shift | Keys.Down):
                            mcs.GlobalInvoke(MenuCommands.KeySizeHeightIncrease);
                            return true;

                        case (int)(Keys.Shift | Keys.Right):
                            mcs.GlobalInvoke(MenuCommands.KeySizeWidthIncrease);
                            return true;

                        case (int)(Keys.Shift | Keys.Left):
                            mcs.GlobalInvoke(MenuCommands.KeySizeWidthDecrease);
                            return true;

                    }
                }
            }
            // Don't translate or route message return false.
            return false;
        }
    }
}
