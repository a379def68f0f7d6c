/*
 * Script records expose name, language and code, and the store lists them through three string
 * filters, and loads, saves and deletes them by name.
 */
using System.Collections.Generic;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Shared
{
    public interface IScriptData
    {
        string Name { get; }
        string Language { get; }
        string Code { get; }
    }

    public interface IScriptStore
    {
        IEnumerable<ScriptListItem> GetList(string nameFilter, string codeFilter, string languageFilter);
        IScriptData Load(string name);
        void Save(IScriptData script);
        void Delete(string name);
    }
}
