namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Defines an undoable command interface
	/// </summary>
	public interface IUndoableCommand : ICommand
	{
		/// <summary>
		/// a undoable command can be undone
		/// </summary>
		/// <returns>true if the command can be undone; otherwising false</returns>
		bool CanUndo();
		/// <summary>
		/// a undoable command can be redone
		/// </summary>
		bool CanRedo();
		/// <summary>
		/// Undo the action from the command if it is possible.
		/// </summary>
		void Undo();
		/// <summary>
		/// Redo the action to the command if it is possible.
		/// </summary>
        void Redo();
	}

    /// <summary>
    /// Defines the lifetime of the plug-in.
    /// </summary>
    public enum PluginLoadState
    {
        /// <summary>
        /// The framework will load the associated UI (See OnBeginLoad in IPlugin interface).
        /// </summary>
        CreateUI = 1,
        /// <summary>
        /// Names the plug-ins use for CreateUI.
        /// </summary>
        StartUI = CreateUI,
        InitialLoad = CreateUI,
        UIAvailable = CreateUI,
        /// <summary>
        /// The framework will load the plug-in normally.
        /// </summary>
        LoadNormally = 2
    }
}
