/*
 * Keeps an editable, undoable copy of a project's custom properties and turns it back into XML.
 * The constructor parses the XML, falling back to defaults when it is null or invalid, copies
 * every value into private fields and collections through loadData, and only then hooks the
 * collection events. Each scalar setter ignores an unchanged value, otherwise wraps the change in
 * a command run through the CommandStack when there is one, or directly. Collection edits also
 * surface as Changed, and GetXml builds a fresh ProjectCustomProperties from the current fields
 * and serializes it.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Core.CustomProperties;
using InvalidCustomPropertyException = Zenleza.OC.Core.CustomProperties.Exceptions.InvalidCustomPropertyException;
using System.Windows.Forms;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using System.Reflection;
using System.Collections;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
  /// <summary>
  /// Changed is the single notification for edits made through this wrapper, whether to a scalar
  /// property, to an item in ProjectVariables or ProjectTypes, or by an undo or redo.
  /// </summary>
  public class ProjectCustomPropertiesWrapper
  {
    /// <summary>
    /// Starts as an empty string, but loadData replaces it from the parsed properties during
    /// construction.
    /// </summary>
    private string projectEndPage = string.Empty;
    
    /// <summary>
    /// A null cmdStack is passed on to both collections as well; the setters here then run their
    /// commands directly instead of handing them to a stack.
    /// </summary>
    public ProjectCustomPropertiesWrapper(CommandStack cmdStack, string xml)
    {
      _cmdStack = cmdStack;
      _variables = new ProjectListVariableCollectionType(_cmdStack);
	  _projectTypes = new ProjectTypeCollection(_cmdStack);
      ProjectCustomProperties props = null;
      // A null xml is not an error: it takes the defaults silently, whereas malformed xml shows a
      // dialog first.
      if (xml == null)
      {
        props = new ProjectCustomProperties(); // Will give the defaults
      }
      else
      {
        try
        {
          props = new ProjectCustomProperties(xml);
        }
        catch (InvalidCustomPropertyException)
        {
          // Only InvalidCustomPropertyException is caught; other exceptions leave the constructor.
          // After the dialog, editing continues on defaults, so a later GetXml returns those
          // defaults rather than the unreadable input.
          string err = ResourceFacade.Instance.GetMessage("err_invalid_custom_properties");
          string title = ResourceFacade.Instance.GetMessage("err_title_invalid_custom_properties");
          ErrorDialog.Show(err, title);
          props = new ProjectCustomProperties(); // will give the defaults
        }
      }
      // Fields are filled before the handlers below are attached, so anything the collections
      // raise while loadData adds items does not reach OnChanged, and a freshly loaded wrapper has
      // not raised Changed.
      loadData(props);
      _variables.CollectionChange += new ProjectListVariableCollectionChangeEventHandler(Variables_CollectionChange);
      _variables.ItemChanged += new ProjectListVariableCollectionItemChangedEventHandler(Variables_ItemChanged);
	  _projectTypes.CollectionChange += new ProjectTypeCollectionChangeEventHandler(ProjectTypes_CollectionChange);
      _projectTypes.ItemChanged += new EventHandler(ProjectTypes_ItemChanged);
    }

    /// <summary>
    /// Reads the XML from project.CustomProperties; project itself must not be null, since it is
    /// dereferenced before the other constructor runs.
    /// </summary>
    public ProjectCustomPropertiesWrapper(CommandStack cmdStack, Project project)
      : this(cmdStack, project.CustomProperties)
    {
    }
    
    #region Variables

    public const string VARIABLE_NAME = "projectlistvariable";
    private ProjectListVariableCollectionType _variables;
    /// <summary>
    /// Setters, commands, loadData and GetXml all use these fields directly, so a new setting needs
    /// a field, a setter, a command, a line in loadData and a line in GetXml.
    /// </summary>
    private int _expiryTimeBeforeComplection;
    private int _expiryTimeAfterCompletion;
		public const string PRJ_TYPE_NAME = "projecttype";
	private ProjectTypeCollection _projectTypes;
    /// <summary>
    /// May be null; every setter checks it before use.
    /// </summary>
    private CommandStack _cmdStack;
    private string _exitLink;
    private string _exitLinkUrl;
    private string _flashTheme;
    private int _foldInOutSpeedExternal;
    private bool _hideMenuOnFirstPage;
    private string _menuLabel;
    private int _menuScrollSpeedExternal;
    private bool _showActivitySets;
    private bool _showPhases;
    private string _waitText;

    #endregion

    #region Values and Properties

    /// <summary>
    /// Returned directly; edits made on it raise Changed through the handlers attached in the
    /// constructor.
    /// </summary>
    public ProjectListVariableCollectionType ProjectVariables
    {
      get
      {
        return _variables;
      }
    }

    public int ExpiryTimeBeforeCompletion
    {
      get
      {
        return _expiryTimeBeforeComplection;
      }
      set
      {
        // Equal values return early, so no command and no Changed event is produced.
        if (value == _expiryTimeBeforeComplection) return;
        // With a stack the command goes through _cmdStack.Execute; without one cmd.Execute()
        // applies it at once.
        ICommand cmd = new setExpBeforComplCmd(this, value);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Records old and new values instead of swapping. _oldValue is read from the wrapper when the
    /// command is created, before the field is written, so it is the value to restore. CanUndo
    /// stays false until Execute has run once.
    /// </summary>
    private class setExpBeforComplCmd : IUndoableCommand
    {
      private int _newValue;
      private int _oldValue;
      private ProjectCustomPropertiesWrapper _wrapper;
      private bool _canRedo;
      private bool _canUndo;

      public setExpBeforComplCmd(ProjectCustomPropertiesWrapper wrapper, int newValue)
      {
        _newValue = newValue;
        _wrapper = wrapper;
        _oldValue = wrapper.ExpiryTimeBeforeCompletion;
      }

      public bool CanUndo()
      {
        return _canUndo;
      }

      /// <summary>
      /// Restores the captured value and flips the flags so that only Redo is offered next.
      /// </summary>
      public void Undo()
      {
        _wrapper._expiryTimeBeforeComplection = _oldValue;
        _canUndo = false;
        _canRedo = true;
        _wrapper.OnChanged();
      }

      public bool CanRedo()
      {
        return _canRedo;
      }

      /// <summary>
      /// Redo reuses Execute, which sets CanUndo back to true, then clears CanRedo; e.g. 5 set to
      /// 10, undone to 5, redone to 10 leaves CanUndo true and CanRedo false.
      /// </summary>
      public void Redo()
      {
        Execute();
        _canRedo = false;
      }

      public void Execute()
      {
        _wrapper._expiryTimeBeforeComplection = _newValue;
        _canUndo = true;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public int ExpiryTimeAfterCompletion
    {
      get
      {
        return _expiryTimeAfterCompletion;
      }
      set
      {
        if (value == _expiryTimeAfterCompletion) return;
        ICommand cmd = new setExpAfterComplCmd(this, value);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Same old/new scheme as setExpBeforComplCmd, applied to _expiryTimeAfterCompletion.
    /// </summary>
    private class setExpAfterComplCmd : IUndoableCommand
    {
      private int _newValue;
      private int _oldValue;
      private ProjectCustomPropertiesWrapper _wrapper;
      private bool _canRedo;
      private bool _canUndo;

      public setExpAfterComplCmd(ProjectCustomPropertiesWrapper wrapper, int newValue)
      {
        _newValue = newValue;
        _wrapper = wrapper;
        _oldValue = wrapper.ExpiryTimeAfterCompletion;
      }

      public bool CanUndo()
      {
        return _canUndo;
      }

      public void Undo()
      {
        _wrapper._expiryTimeAfterCompletion = _oldValue;
        _canUndo = false;
        _canRedo = true;
        _wrapper.OnChanged();
      }

      public bool CanRedo()
      {
        return _canRedo;
      }

      public void Redo()
      {
        Execute();
        _canRedo = false;
      }

      public void Execute()
      {
        _wrapper._expiryTimeAfterCompletion = _newValue;
        _canUndo = true;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    /// <summary>
    /// Returned directly; its changes reach Changed through the handlers attached in the
    /// constructor.
    /// </summary>
    public ProjectTypeCollection ProjectTypes
    {
      get
      {
        return _projectTypes;
      }
    }

    public string ExitLink
    {
      get
      {
        return _exitLink;
      }
      set
      {
        // An empty string over a null field counts as no change, so clearing an already unset link
        // adds no command; a null over an empty string is still treated as a change.
        if (value == _exitLink || (value == string.Empty && _exitLink == null)) return;
        ICommand cmd = new setExitLinkCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command: _val holds whichever value is not currently in the field, and Execute
    /// swaps the two, so Undo and Redo are both just Execute. Example: field "a", new "b": Execute
    /// leaves field "b" and _val "a"; Undo leaves field "a" and _val "b"; Redo gives "b" again.
    /// </summary>
    private class setExitLinkCmd : IUndoableCommand
    {
      private string _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setExitLinkCmd(string newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        string old = _wrapper.ExitLink;
        _wrapper._exitLink = _val;
        // Keeping the displaced value is what lets the next Execute reverse this one; two
        // consecutive Executes return the field to where it started.
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public string ExitLinkUrl
    {
      get
      {
        return _exitLinkUrl;
      }
      set
      {
        // Same empty-versus-null rule as ExitLink.
        if (value == _exitLinkUrl || (value == string.Empty && _exitLinkUrl == null)) return;
        ICommand cmd = new setExitLinkUrlCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style like setExitLinkCmd, acting on _exitLinkUrl.
    /// </summary>
    private class setExitLinkUrlCmd : IUndoableCommand
    {
      private string _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setExitLinkUrlCmd(string newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        string old = _wrapper.ExitLinkUrl;
        _wrapper._exitLinkUrl = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public string FlashTheme
    {
      get
      {
        return _flashTheme;
      }
      set
      {
        // Same empty-versus-null rule as ExitLink.
        if (value == _flashTheme || (value == string.Empty && _flashTheme == null)) return;
        ICommand cmd = new setFlashThemeCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command for _flashTheme; see setExitLinkCmd for the sequence.
    /// </summary>
    private class setFlashThemeCmd : IUndoableCommand
    {
      private string _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setFlashThemeCmd(string newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        string old = _wrapper.FlashTheme;
        _wrapper._flashTheme = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public int FoldInOutSpeedExternal
    {
      get
      {
        return _foldInOutSpeedExternal;
      }
      set
      {
        // Integer settings compare directly; there is no range check here, so any int, including
        // zero or a negative value, is stored and written out by GetXml.
        if (value == _foldInOutSpeedExternal) return;
        ICommand cmd = new setFoldInOutSpeedExternalCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command holding an int; otherwise works like setExitLinkCmd.
    /// </summary>
    private class setFoldInOutSpeedExternalCmd : IUndoableCommand
    {
      private int _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setFoldInOutSpeedExternalCmd(int newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        int old = _wrapper.FoldInOutSpeedExternal;
        _wrapper._foldInOutSpeedExternal = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public bool HideMenuOnFirstPage
    {
      get
      {
        return _hideMenuOnFirstPage;
      }
      set
      {
        // For a bool, the guard means only a real toggle creates a command.
        if (value == _hideMenuOnFirstPage) return;
        ICommand cmd = new setHideMenuOnFirstPageCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// The setter's guard makes _val the opposite of the field, so each Execute, Undo or Redo
    /// simply flips _hideMenuOnFirstPage.
    /// </summary>
    private class setHideMenuOnFirstPageCmd : IUndoableCommand
    {
      private bool _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setHideMenuOnFirstPageCmd(bool newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        bool old = _wrapper.HideMenuOnFirstPage;
        _wrapper._hideMenuOnFirstPage = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public string MenuLabel
    {
      get
      {
        return _menuLabel;
      }
      set
      {
        // Same empty-versus-null rule as ExitLink.
        if (value == _menuLabel || (value == string.Empty && _menuLabel == null)) return;
        ICommand cmd = new setMenuLabelCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command for _menuLabel.
    /// </summary>
    private class setMenuLabelCmd : IUndoableCommand
    {
      private string _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setMenuLabelCmd(string newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        string old = _wrapper.MenuLabel;
        _wrapper._menuLabel = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public int MenuScrollSpeedExternal
    {
      get
      {
        return _menuScrollSpeedExternal;
      }
      set
      {
        if (value == _menuScrollSpeedExternal) return;
        ICommand cmd = new setMenuScrollSpeedExternalCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command for _menuScrollSpeedExternal.
    /// </summary>
    private class setMenuScrollSpeedExternalCmd : IUndoableCommand
    {
      private int _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setMenuScrollSpeedExternalCmd(int newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        int old = _wrapper.MenuScrollSpeedExternal;
        _wrapper._menuScrollSpeedExternal = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public bool ShowActivitySets
    {
      get
      {
        return _showActivitySets;
      }
      set
      {
        if (value == _showActivitySets) return;
        ICommand cmd = new setShowActivitySetsCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command; Undo and Redo both flip _showActivitySets.
    /// </summary>
    private class setShowActivitySetsCmd : IUndoableCommand
    {
      private bool _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setShowActivitySetsCmd(bool newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        bool old = _wrapper.ShowActivitySets;
        _wrapper._showActivitySets = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public bool ShowPhases
    {
      get
      {
        return _showPhases;
      }
      set
      {
        if (value == _showPhases) return;
        ICommand cmd = new setShowPhasesCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    /// <summary>
    /// Swap-style command; Undo and Redo both flip _showPhases.
    /// </summary>
    private class setShowPhasesCmd : IUndoableCommand
    {
      private bool _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setShowPhasesCmd(bool newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        bool old = _wrapper.ShowPhases;
        _wrapper._showPhases = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    public string WaitText
    {
      get
      {
        return _waitText;
      }
      set
      {
        // Same empty-versus-null rule as ExitLink.
        if (value == _waitText || (value == string.Empty && _waitText == null)) return;
        ICommand cmd = new setWaitTextCmd(value, this);
        if (_cmdStack != null)
        {
          _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
        OnChanged();
      }
    }

    /// <summary>
    /// Swap-style command for _waitText.
    /// </summary>
    private class setWaitTextCmd : IUndoableCommand
    {
      private string _val;
      private ProjectCustomPropertiesWrapper _wrapper;

      public setWaitTextCmd(string newValue, ProjectCustomPropertiesWrapper wrapper)
      {
        _val = newValue;
        _wrapper = wrapper;
      }

      public bool CanUndo()
      {
        return true;
      }

      public void Undo()
      {
        Execute();
      }

      public bool CanRedo()
      {
        return true;
      }

      public void Redo()
      {
        Execute();
      }

      public void Execute()
      {
        string old = _wrapper.WaitText;
        _wrapper._waitText = _val;
        _val = old;
        _wrapper.OnChanged();
      }

      public bool ModifiesState
      {
        get { return true; }
      }
    }

    /// <summary>
    /// The string given to FieldSettingCommand below matches this field's name exactly; keep the
    /// two in step if either is renamed.
    /// </summary>
    private bool relativeNavigation;
    public bool RelativeNavigation
    {
      get { return relativeNavigation; }
      set 
      {
        if (value == relativeNavigation) return;
        // Subscribing to Executed before the command runs lets an Executed raised on this first
        // run reach cmd_Executed, which raises Changed.
        FieldSettingCommand cmd = new FieldSettingCommand(this, value, "relativeNavigation");
        cmd.Executed += new EventHandler(cmd_Executed);
        
        if (_cmdStack != null)
        {
            _cmdStack.Execute(cmd);
        }
        else
        {
          cmd.Execute();
        }
      }
    }

    public string ProjectEndPage
    {
      get { return projectEndPage; }
      set 
      { 
          // Unlike the other string setters, empty and null are not treated as equal here, so
          // replacing an empty end page with null does create a command.
          if (value == projectEndPage) 
              return;
          // Same field-name convention as RelativeNavigation, using "projectEndPage".
          FieldSettingCommand cmd = new FieldSettingCommand(this, value, "projectEndPage");
          cmd.Executed += new EventHandler(cmd_Executed);

          if (_cmdStack != null)
          {
              _cmdStack.Execute(cmd);
          }
          else
          {
              cmd.Execute();
          }
      }
    }

    #endregion

    public event EventHandler Changed;

    /// <summary>
    /// Called from each scalar command's Execute and Undo, from cmd_Executed and from the four
    /// collection handlers; with no subscribers it does nothing.
    /// </summary>
    protected virtual void OnChanged()
    {
      if (Changed != null)
      {
        Changed(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The four collection handlers discard their event details and forward to OnChanged, so
    /// listeners learn only that something changed, not what.
    /// </summary>
    private void Variables_CollectionChange(object sender, ProjectListVariableCollectionChangeEventArgs e)
    {
      OnChanged();
    }

	private void ProjectTypes_CollectionChange(object sender, ProjectTypeCollectionChangeEventArgs e)
    {
		OnChanged();
    }

	private void ProjectTypes_ItemChanged(object sender, EventArgs e)
    {
      OnChanged();
    }

    private void Variables_ItemChanged(object sender, ProjectListVariableCollectionItemChangedEventArgs e)
    {
      OnChanged();
    }

    /// <summary>
    /// Builds a new ProjectCustomProperties instead of updating the one parsed at construction, so
    /// anything loadData did not copy into fields is not part of the result.
    /// </summary>
    public string GetXml()
    {
      ProjectCustomProperties props = new ProjectCustomProperties();
      props.ExpieryTimeAfterCompletion = _expiryTimeAfterCompletion;
      props.ExpieryTimeBeforeCompletion = _expiryTimeBeforeComplection;
      KeyValueCustomPropertyCollection newValues = props.ProjectListVariables;
      foreach (ProjectListVariable v in _variables)
      {
        // Each variable becomes a key/value property tagged with VARIABLE_NAME, in the
        // collection's enumeration order.
        newValues.AddByValue(new KeyValueCustomProperty(VARIABLE_NAME, v.Key, v.Value));
      }
		
      // With no project types, ProjectTypes is left at whatever a new ProjectCustomProperties
      // starts with rather than set to an empty array.
      if (_projectTypes.Count > 0)
      {
	// Names are gathered in an ArrayList and converted with ToArray(typeof(string)), which yields
	// a string[] that the cast accepts.
	ArrayList array = new ArrayList();
        foreach (ProjectType prjType in _projectTypes)
        {
           array.Add(prjType.Name);
        }
        props.ProjectTypes = (string[])array.ToArray(typeof(string));
      }
		
      props.ExitLink.Text = _exitLink;
      props.ExitLink.Url = _exitLinkUrl;
      props.FlashTheme = _flashTheme;
      props.FoldInOutSpeedExternal = _foldInOutSpeedExternal;
      props.HideMenuOnFirstPage = _hideMenuOnFirstPage;
      props.MenuLabel = _menuLabel;
      props.MenuScrollSpeedExternal = _menuScrollSpeedExternal;
      props.ShowActivitySets = _showActivitySets;
      props.ShowPhases = _showPhases;
      props.WaitText = _waitText;
      props.RelativeNavigation = relativeNavigation;
      props.ProjectEndPage = projectEndPage;

      // Both versions come from attributes on the executing assembly, not from the loaded XML.
      // GetCustomAttributes returns an empty array when an attribute is absent, and indexing [0]
      // then throws IndexOutOfRangeException, so both attributes must be present.
      props.MinimumBackendVersion = ((AssemblyMinimumBackendVersionAttribute) Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyMinimumBackendVersionAttribute), true)[0]).Version;
      props.MinimumFrontendVersion = ((AssemblyMinimumFrontendVersionAttribute) Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyMinimumFrontendVersionAttribute), true)[0]).Version;

      return props.ToString();
    }

    /// <summary>
    /// Handler for the Executed event of the commands built in the RelativeNavigation and
    /// ProjectEndPage setters; each new command gets its own subscription.
    /// </summary>
    void cmd_Executed(object sender, EventArgs e)
    {
        this.OnChanged();
    }

    /// <summary>
    /// Runs once, from the constructor, on collections created there and still empty, and before
    /// any handler is attached.
    /// </summary>
    private void loadData(ProjectCustomProperties props)
    {
      KeyValueCustomPropertyCollection prop = props.ProjectListVariables;
      foreach (KeyValueCustomProperty ppprop in prop)
      {
        _variables.Add(new ProjectListVariable(ppprop.Key, ppprop.Value, _variables));
      }
      // Direct field assignment bypasses the setters, so loading creates no commands.
      _expiryTimeAfterCompletion = props.ExpieryTimeAfterCompletion;
      _expiryTimeBeforeComplection = props.ExpieryTimeBeforeCompletion;
      // A null entry in the stored project types is skipped after a warning box, so loading
      // continues with the remaining types; one warning appears for each null entry.
      foreach (string type in (object[])props.ProjectTypes)
      {
        if (type == null)
        {
          MessageBox.Show(ResourceFacade.Instance.GetMessage("err_null_project_type"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
          _projectTypes.Add(new ProjectType(type));
        }
      }
      // The exit link's text and URL are kept as two separate fields and recombined into
      // props.ExitLink in GetXml.
      _exitLink = props.ExitLink.Text;
      _exitLinkUrl = props.ExitLink.Url;
      _flashTheme = props.FlashTheme;
      _foldInOutSpeedExternal = props.FoldInOutSpeedExternal;
      _hideMenuOnFirstPage = props.HideMenuOnFirstPage;
      _menuLabel = props.MenuLabel;
      _menuScrollSpeedExternal = props.MenuScrollSpeedExternal;
      _showActivitySets = props.ShowActivitySets;
      _showPhases = props.ShowPhases;
      _waitText = props.WaitText;
      relativeNavigation = props.RelativeNavigation;
      projectEndPage = props.ProjectEndPage;
    }

    
  }
}
