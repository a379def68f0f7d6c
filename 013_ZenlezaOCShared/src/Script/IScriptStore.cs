/*
 * Lists, loads, saves and deletes scripts by name.
 */
namespace Zenleza.OC.Shared.Script
{
    using System.Collections.Generic;

    /// <summary>
    /// Summary description for IScriptStore
    /// </summary>
    public interface IScriptStore
    {
		/// <summary>
		/// Filters by name, code and language, each passed as a string.
		/// </summary>
		IEnumerable<ScriptListItem> GetList(string nameFilter, string codeFilter, string languageFilter);
        IScriptData Load(string name);

        void Save(IScriptData script);

        void Delete(string name);
    }
}
