using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Timer = System.Windows.Forms.Timer;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// What the editor tests share to drive the host: private fields, and dialogs answered while
    /// their modal loop runs.
    /// </summary>
    internal static class HostDriver
    {
        internal static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Runs the action on the first visible form that the match finds, once, while a modal
        /// dialog's loop runs; disposing the returned timer stops the watch.
        /// </summary>
        internal static Timer WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
                {
                    Form form;
                    try
                    {
                        form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                    }
                    catch (InvalidOperationException)
                    {
                        // A background save opened or closed a form meanwhile: look again on the next tick.
                        return;
                    }
                    if (form != null)
                    {
                        timer.Dispose();
                        action(form);
                    }
                };
            timer.Start();
            return timer;
        }

        internal static void WhenShown<T>(Action<T> action) where T : Form
        {
            WhenShown(f => f is T, f => action((T)f));
        }

        /// <summary>
        /// Answers the platform's open or save file dialog with the file.
        /// </summary>
        internal static void WhenFileDialogShown(string file)
        {
            WhenShown(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", f =>
                {
                    object dialog = Field<object>(f, "owner");
                    Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                    Field<Button>(dialog, "openSaveButton").PerformClick();
                });
        }
    
        /// <summary>
        /// Runs the message loop until the condition holds, for at most ten seconds.
        /// </summary>
        internal static void Until(Func<bool> done)
        {
            for (int i = 0; i < 400 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Answers the resource selector as a user does: signs in to the server, lists what it
        /// holds and picks the named item.
        /// </summary>
        internal static void WhenPickedOnServer(string server, string userName, string password, string pick)
        {
            WhenShown<ResourceSelector>(d =>
                {
                    Field<ComboBox>(d, "_serverBox").Text = server;
                    Field<TextBox>(d, "_usernameBox").Text = userName;
                    Field<TextBox>(d, "_passwordBox").Text = password;
                    Field<Button>(d, "_searchButton").PerformClick();
                    ListView list = Field<ListView>(d, "_resourceList");
                    Until(() => list.Items.Count > 0);
                    list.Items.Cast<ListViewItem>().Single(i => i.Text == pick).Selected = true;
                    Field<Button>(d, "_selectButton").PerformClick();
                });
        }

        /// <summary>
        /// Focuses the control and hands the key on as the message loop does, with its Ctrl and Shift
        /// held in Mono's keyboard state; true when it was taken as a command.
        /// </summary>
        internal static bool Press(Control control, Keys keyData)
        {
            byte[] keys = Field<byte[]>(typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null), "key_state_table");
            keys[(int)Keys.ControlKey] = (byte)((keyData & Keys.Control) != 0 ? 0x80 : 0);
            keys[(int)Keys.ShiftKey] = (byte)((keyData & Keys.Shift) != 0 ? 0x80 : 0);
            try
            {
                control.Focus();
                Message key = Message.Create(control.Handle, 0x100, (IntPtr)(keyData & Keys.KeyCode), IntPtr.Zero);
                return control.PreProcessMessage(ref key);
            }
            finally
            {
                keys[(int)Keys.ControlKey] = keys[(int)Keys.ShiftKey] = 0;
            }
        }

        /// <summary>
        /// Answers the resource selector with a search on the server, then a pick from the file.
        /// </summary>
        internal static void WhenOpenedFromFileAfterSearch(string server, string file)
        {
            WhenShown<ResourceSelector>(d =>
                {
                    Field<ComboBox>(d, "_serverBox").Text = server;
                    Field<Button>(d, "_searchButton").PerformClick();
                    Until(() => Field<Button>(d, "_searchButton").Enabled);
                    WhenFileDialogShown(file);
                    Field<Button>(d, "_btnOpenFromFile").PerformClick();
                });
        }
    }
}
