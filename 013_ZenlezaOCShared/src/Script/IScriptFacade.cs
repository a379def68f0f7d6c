using Zenleza.OC.Shared.Script;
namespace Zenleza.OC.Shared.Script
{
	using System.Reflection;

    /// <summary>
	/// Enables the management and execution of ConzeScript files.
	/// </summary>
	public interface IScriptFacade
	{
		/// <summary>
		/// Compiles all scripts that have been modified since last compilation, or which
		/// has not been successfully compiled yet.
		/// </summary>
		/// <returns>
		/// Status of each script compilation.
		/// </returns>
		CompileResult[] CompileAll();

		/// <summary>
		/// Compiles a number of scripts
		/// </summary>
		/// <param name="scripts">
		/// A list of scripts to possibly compile. Compilation is not actually done
		/// if the script has not been modified since the last successful compilation.
		/// </param>
		/// <returns>
		/// Status of each script compilation.
		/// </returns>
        CompileResult[] Compile(ScriptIdentifier[] scripts);
        
        /// <summary>
        /// Retrieves compiler status of all registered scripts.
        /// </summary>
        /// <returns>
        /// A list of statuses, one for each registered script.
        /// </returns>
        ScriptStatus[] GetScriptStatus();


        /// <summary>
        /// Returns the stored data of the requested scripts.
        /// </summary>
        ScriptData[] GetScripts(ScriptIdentifier[] scripts);
        /// <summary>
        /// Stores the scripts without compiling them.
        /// </summary>
        void PutScripts(IScriptData[] data);
        /// <summary>
        /// Stores the scripts and, when compile is true, compiles them and returns the results.
        /// </summary>
        CompileResult[] PutScripts(IScriptData[] data, bool compile);
        /// <summary>
        /// Deletes the identified scripts.
        /// </summary>
        void DeleteScripts(ScriptIdentifier[] scripts);
        /// <summary>
        /// Lists the registered scripts.
        /// </summary>
        ScriptListItem[] GetList();
        /// <summary>
        /// Pass true to list every version of each script as well.
        /// </summary>
        ScriptListItem[] GetList(bool getAllVersions);
        /// <summary>
        /// Lists the scripts filtered by name, code and language.
        /// </summary>
        ScriptListItem[] GetList(QueryFilter scriptNameFilter,
            QueryFilter codeFilter, QueryFilter languageFilter);
                ScriptListItem[] GetList(QueryFilter scriptNameFilter,
            QueryFilter codeFilter, QueryFilter languageFilter,
            bool getAllVersions);
        /// <summary>
        /// Returns the compiled assembly for the script.
        /// </summary>
        Assembly GetCompiledScript(IScriptData script);
        /// <summary>
        /// Loads the script by its name.
        /// </summary>
        IScriptData GetScript(string name);
        /// <summary>
        /// Pass true to compile the script first when it has not been compiled yet.
        /// </summary>
        IScriptData GetScript(string name, bool compileIfNecessary);
	}
}
