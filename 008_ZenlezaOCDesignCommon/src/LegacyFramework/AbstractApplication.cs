namespace Zenleza.OC.Design.Common.LegacyFramework
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The main application. You can use this class to build your own PlugIn-based
    /// application.
    /// </summary>
    public abstract class AbstractApplication
    {
        /// <summary>
        /// The main menu.
        /// </summary>
        protected MenuStrip _mainMenu;

        /// <summary>
        /// An object for which an editor will be assocated.
        /// </summary>
        protected object _applicationObject;

        /// <summary>
        /// The commands.
        /// </summary>
        protected CommandCollection _commands = new CommandCollection();

        /// <summary>
        /// The forms.
        /// </summary>
        protected FormCollection _forms = new FormCollection();

        /// <summary>
        /// The menus.
        /// </summary>
        protected Hashtable _menus = new Hashtable();

        /// <summary>
        /// The menus with seperator.
        /// </summary>
        protected Hashtable _menusWithSeperator = new Hashtable();

        /// <summary>
        /// The tool bars.
        /// </summary>
        protected ToolBarCollection _toolBars = new ToolBarCollection();

        /// <summary>
        /// Called when [cursor changed].
        /// </summary>
        public event EventHandler<CursorChangedEventArgs> CursorChanged;

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public virtual CommandCollection Commands
        {
            get
            {
                return this._commands;
            }
        }

        /// <summary>
        /// Gets the forms.
        /// </summary>
        /// <value>The forms.</value>
        public virtual FormCollection Forms
        {
            get
            {
                return this._forms;
            }
        }

        /// <summary>
        /// Gets the main menu.
        /// </summary>
        /// <value>The main menu.</value>
        public virtual MenuStrip MainMenu
        {
            get
            {
                return this._mainMenu;
            }
        }

        /// <summary>
        /// Gets the tool bars.
        /// </summary>
        /// <value>The tool bars.</value>
        public virtual ToolBarCollection ToolBars
        {
            get
            {
                return this._toolBars;
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractApplication"/> class.
        /// </summary>
        public AbstractApplication() : this(null)
        {
            // Do nothing.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractApplication"/> class.
        /// </summary>
        /// <param name="mainMenu">The main menu.</param>
        public AbstractApplication(MenuStrip mainMenu)
        {
            this._mainMenu = mainMenu;
            this._toolBars.CollectionChanged += delegate(object sender, ToolBarCollection.ToolBarCollectionChangedEventArgs e)
                {
                    if (e == null)
                        {
                            throw new ArgumentNullException("e");
                        }
                    this.OnToolBarCollectionChanged(e);
                };
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called when [cursor changed].
        /// </summary>
        /// <param name="currentCursor">The current cursor.</param>
        protected virtual void OnCursorChanged(Cursor currentCursor)
        {
            if (this.CursorChanged != null)
            {
                this.CursorChanged(this, new CursorChangedEventArgs(currentCursor));
            }
        }

        /// <summary>
        /// Handles the Popup event of the menuWithSeperators control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void menuWithSeperators_Popup(object sender, EventArgs e)
        {
        }
        #endregion

        #region 'Abstract' methods

        /// <summary>
        /// Gets the default editor based on type information.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="commandStack">The command stack.</param>
        /// <returns>The requested editor, or <c>null</c>.</returns>
        public abstract Control GetDefaultEditor(object obj, CommandStack commandStack);

        /// <summary>
        /// Gets an array of possible editors based on type information.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="commandStack">The command stack.</param>
        /// <returns>The requested editors, or an empty array.</returns>
        public abstract Control[] GetEditors(object obj, CommandStack commandStack);

        /// <summary>
        /// Requests an object from the host implementation.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The requested object, or <c>null</c>.</returns>
        public abstract object CreateObject(string typeName, object identifier);

        /// <summary>
        /// Shows the plug in error.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="title">The title.</param>
        /// <param name="ex">The ex.</param>
        public abstract void ShowPlugInError(string message, string title, Exception ex);

        /// <summary>
        /// Shows the tool bar.
        /// </summary>
        /// <param name="element">The element.</param>
        protected abstract void ShowToolBar(ToolBar element);

        /// <summary>
        /// Hides the tool bar.
        /// </summary>
        /// <param name="element">The element.</param>
        protected abstract void HideToolBar(ToolBar element);
        #endregion

        #region Methods
        /// <summary>
        /// Adds the menu item seperator.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="mergeOrder">The merge order.</param>
        /// <returns>A ToolStripMenuItem object, or <c>null</c>.</returns>
        public virtual ToolStripSeparator AddMenuItemSeperator(ToolStripMenuItem parent, int mergeOrder)
        {
            return this.AddMenuItemSeperator(parent, mergeOrder, false);
        }

        /// <summary>
        /// Adds the menu item seperator.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="mergeOrder">The merge order.</param>
        /// <param name="hideWhenInvalid">if set to <c>true</c> [hide when invalid].</param>
        /// <returns>
        /// A ToolStripMenuItem object, or <c>null</c>.
        /// </returns>
        public virtual ToolStripSeparator AddMenuItemSeperator(ToolStripMenuItem parent, int mergeOrder, bool hideWhenInvalid)
        {
            if (parent == null)
            {
                return null;
            }

            var tssMenuItemSeperator = new ToolStripSeparator();
            tssMenuItemSeperator.MergeIndex = mergeOrder;
            int index = this.getMenuIndex(parent.DropDownItems, tssMenuItemSeperator);
            parent.DropDownItems.Insert(index, tssMenuItemSeperator);
            return tssMenuItemSeperator;
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="command">The command.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="image">The image.</param>
        /// <returns>The tool strip menu item.</returns>
        public virtual ToolStripMenuItem AddMenuItem(ToolStripMenuItem parent, string name, string text, Keys shortCut, ICommand command, object menuCreator, Image image)
        {
            return this.AddMenuItem(parent, name, text, shortCut, command, menuCreator, -1, false, image);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="command">The command.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="getExisting">if set to <c>true</c> [get existing].</param>
        /// <returns>
        /// A ToolStripMenuItem object, or <c>null</c>.
        /// </returns>
        public virtual ToolStripMenuItem AddMenuItem(ToolStripMenuItem parent, string name, string text, Keys shortCut, ICommand command, object menuCreator, bool getExisting)
        {
            return this.AddMenuItem(parent, name, text, shortCut, command, menuCreator, -1, getExisting, null);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="command">The command.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="mergeOrder">The merge order.</param>
        /// <param name="image">The image.</param>
        /// <returns>The tool strip menu item.</returns>
        public virtual ToolStripMenuItem AddMenuItem(
            ToolStripMenuItem parent, 
            string name, 
            string text, 
            Keys shortCut, 
            ICommand command, 
            object menuCreator, 
            int mergeOrder, 
            Image image)
        {
            return this.AddMenuItem(parent, name, text, shortCut, command, menuCreator, mergeOrder, false, image);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="command">The command.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="mergeOrder">The merge order.</param>
        /// <param name="getExisting">if set to <c>true</c> [get existing].</param>
        /// <param name="image">The image.</param>
        /// <returns>The tool strip menu item.</returns>
        public virtual ToolStripMenuItem AddMenuItem(ToolStripMenuItem parent, string name, string text, Keys shortCut, ICommand command, object menuCreator, int mergeOrder, bool getExisting, Image image)
        {
            ToolStripMenuItem tsmi;
            if (getExisting)
            {
                tsmi = this.GetMenuItem(name, menuCreator);
                if (tsmi != null)
                {
                    return tsmi;
                }
            }

            var tsmiCommand = new CommandMenuItem(command, text, shortCut, image);
            int index;
            if (parent == null)
            {
                if (mergeOrder >= 0)
                {
                    tsmiCommand.MergeIndex = mergeOrder;
                    index = this.getMenuIndex(this._mainMenu.Items, tsmiCommand);
                    this._mainMenu.Items.Insert(index, tsmiCommand);
                }
                else
                {
                    this._mainMenu.Items.Add(tsmiCommand);
                }
            }
            else
            {
                if (mergeOrder >= 0)
                {
                    tsmiCommand.MergeIndex = mergeOrder;
                    int indexItem = this.getMenuIndex(parent.DropDownItems, tsmiCommand);
                    parent.DropDownItems.Insert(indexItem, tsmiCommand);
                }
                else
                {
                    parent.DropDownItems.Add(tsmiCommand);
                }
            }

            string key = this.GetFullName(name, menuCreator);
            if (this._menus.ContainsKey(key))
            {
                this._menus[key] = tsmiCommand;
            }
            else
            {
                this._menus.Add(key, tsmiCommand);
            }

            return tsmiCommand;
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="namedCommand">The named command.</param>
        /// <param name="commandCreator">The command creator.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <returns>The requested ToolStripMenuItem object.</returns>
        public virtual ToolStripMenuItem AddMenuItem(
            ToolStripMenuItem parent, 
            string name, 
            string text, 
            Keys shortCut, 
            string namedCommand,
            object commandCreator, 
            object menuCreator)
        {
            return this.AddMenuItem(parent, name, text, shortCut, namedCommand, commandCreator, menuCreator, false);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="namedCommand">The named command.</param>
        /// <param name="commandCreator">The command creator.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="getExisting">if set to <c>true</c> [get existing].</param>
        /// <returns>The requested Menuitem.</returns>
        public virtual ToolStripMenuItem AddMenuItem(ToolStripMenuItem parent, string name, string text, Keys shortCut, string namedCommand, object commandCreator, object menuCreator, bool getExisting)
        {
            return this.AddMenuItem(parent, name, text, shortCut, namedCommand, commandCreator, menuCreator, -1, getExisting);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="namedCommand">The named command.</param>
        /// <param name="commandCreator">The command creator.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="mergeOrder">The merge order.</param>
        /// <returns>The requested ToolStripMenuItem.</returns>
        public virtual ToolStripMenuItem AddMenuItem(
            ToolStripMenuItem parent, 
            string name, 
            string text, 
            Keys shortCut, 
            string namedCommand, 
            object commandCreator, 
            object menuCreator, 
            int mergeOrder)
        {
            return this.AddMenuItem(parent, name, text, shortCut, namedCommand, commandCreator, menuCreator, mergeOrder, false);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="shortCut">The short cut.</param>
        /// <param name="namedCommand">The named command.</param>
        /// <param name="commandCreator">The command creator.</param>
        /// <param name="menuCreator">The menu creator.</param>
        /// <param name="mergeOrder">The merge order.</param>
        /// <param name="getExisting">if set to <c>true</c> [get existing].</param>
        /// <returns>The requested Menuitem.</returns>
        public virtual ToolStripMenuItem AddMenuItem(ToolStripMenuItem parent, string name, string text, Keys shortCut, string namedCommand, object commandCreator, object menuCreator, int mergeOrder, bool getExisting)
        {
            ICommand cmd = this._commands.GetNamedCommand(namedCommand, commandCreator);
            return this.AddMenuItem(parent, name, text, shortCut, cmd, menuCreator, mergeOrder, getExisting, null);
        }

        /// <summary>
        /// Gets the menu item.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The ToolStripMenuItem with the given name, or null.</returns>
        public virtual ToolStripMenuItem GetMenuItem(string name)
        {
            return this.GetMenuItem(name, this._applicationObject);
        }

        /// <summary>
        /// Gets the menu item.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="creator">The creator.</param>
        /// <returns>The ToolStripMenuItem with the given name and creator, or null.</returns>
        public virtual ToolStripMenuItem GetMenuItem(string name, object creator)
        {
            string key = this.GetFullName(name, creator);
            if (this._menus.ContainsKey(key))
            {
                return (ToolStripMenuItem)this._menus[key];
            }

            return null;
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="creator">The creator.</param>
        /// <returns>The Full name.</returns>
        protected virtual string GetFullName(string name, object creator)
        {
            if (name == null)
            {
                return string.Empty;
            }

            string retVal;
            if (creator == null)
            {
                retVal = name;
            }
            else
            {
                retVal = creator + "." + name;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the menu index.
        /// </summary>
        /// <param name="existingItems">The existing items.</param>
        /// <param name="newChild">The new child.</param>
        /// <returns>The menu index (or 0 if not found).</returns>
        protected virtual int getMenuIndex(ToolStripItemCollection existingItems, ToolStripItem newChild)
        {
            int kk = 0;
            foreach (ToolStripItem tsmi in existingItems)
            {
                if (newChild.MergeIndex >= tsmi.MergeIndex)
                {
                    kk++;
                }
                else
                {
                    return kk;
                }
            }

            return kk;
        }

        /// <summary>
        /// Called when [tool bar collection changed].
        /// </summary>
        /// <param name="e">
        /// The event arguments<see cref="ToolBarCollection.ToolBarCollectionChangedEventArgs"/>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        protected virtual void OnToolBarCollectionChanged(ToolBarCollection.ToolBarCollectionChangedEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                this.ShowToolBar(e.Element);
                return;
            }

            if (e.Action == CollectionChangeAction.Remove)
            {
                this.HideToolBar(e.Element);
            }
        }

        /// <summary>
        /// Sets the cursor.
        /// </summary>
        /// <param name="currentCursor">The current cursor.</param>
        public virtual void SetCursor(Cursor currentCursor)
        {
        }
        #endregion
    }
}
