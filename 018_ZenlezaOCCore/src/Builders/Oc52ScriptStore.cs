using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Builders
{
    using Zenleza.OC.Core.Builders.dbml;

    /// <summary>
    /// Script store for OC 5.2.
    /// </summary>
    internal class Oc52ScriptStore : IScriptStore
    {
        private IDbConnection _connection;
        private bool _disposed;

        public Oc52ScriptStore(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Gets a list of available scripts.
        /// </summary>
        /// <param name="nameFilter">Text which must occur in the script name. May be <c>null</c>.</param>
        /// <param name="codeFilter">Text which must occur in the code. May be <c>null</c>.</param>
        /// <param name="languageFilter">Language id - only return scripts for this language if not <c>null</c>.</param>
        /// <returns>List of available scripts.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="Dispose"/> had been called previously.</exception>
        public IEnumerable<ScriptListItem> GetList(string nameFilter, string codeFilter, string languageFilter)
        {
            if (_disposed)
                throw new ObjectDisposedException("Store was disposed.");
            // A new data context per call over the shared connection, disposed before return.
            using (var context = new ActivityDataContext(_connection))
            {
                IQueryable<Script> query = context.Scripts;
                // Null filters are skipped; an empty string still applies and, through Contains,
                // matches every row.
                if (languageFilter != null)
                    query = query.Where(s => s.ScriptLanguage == languageFilter);

                // When both name and code filters are given they combine with AND, so a script
                // must match both to be returned.
                if (nameFilter != null && codeFilter != null)
                    query = query.Where(s => s.ScriptName.Contains(nameFilter) &&
                                             s.Script1.Contains(codeFilter));
                else if (nameFilter != null)
                    query = query.Where(s => s.ScriptName.Contains(nameFilter));
                else if (codeFilter != null)
                    query = query.Where(s => s.Script1.Contains(codeFilter));

                // ToArray runs the query before the context is disposed; a lazy result would run
                // against a disposed context.
                return query.Select(s => new ScriptListItem(s.ScriptName, s.ScriptLanguage)).ToArray();
            }
        }

        /// <summary>
        /// Loads the specified script.
        /// </summary>
        /// <param name="name">Script name.</param>
        /// <returns>Script data.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="Dispose"/> had been called previously.</exception>
        public IScriptData Load(string name)
        {
            if (_disposed)
                throw new ObjectDisposedException("Store was disposed.");
            using (var context = new OCDataContext(_connection))
            {
                // Single throws when no script has that name, so a missing script surfaces as
                // InvalidOperationException.
                var result = context.lib_getscript(name).Single();
                return new ScriptData(result.ScriptName, result.ScriptLanguage, result.Script);
            }
        }

        /// <summary>
        /// Saves the specified script.
        /// </summary>
        /// <param name="script">A script.</param>
        /// <exception cref="ObjectDisposedException"><see cref="Dispose"/> had been called previously.</exception>
        public void Save(IScriptData script)
        {
            if (_disposed)
                throw new ObjectDisposedException("Store was disposed.");
            using (var context = new OCDataContext(_connection))
            {
                // Check then insert or update is two separate calls; two concurrent saves of a new
                // name can both choose insert.
                bool? exists = context.lib_ScriptExists(script.Name).Single().Column1;
                if (exists != null && exists.Value)
                    context.lib_ScriptUpdate(script.Name, script.Language, script.Code);
                else
                    context.lib_ScriptInsert(script.Name, script.Language, script.Code);
            }
        }

        /// <summary>
        /// Deletes the specified script.
        /// </summary>
        /// <param name="name">Script name.</param>
        /// <exception cref="DataIntegrityException">No script with that name exists.</exception>
        /// <exception cref="ObjectDisposedException"><see cref="Dispose"/> had been called previously.</exception>
        public void Delete(string name)
        {
            if (_disposed)
                throw new ObjectDisposedException("Store was disposed.");
            using (var context = new ActivityDataContext(_connection))
            {
                // SingleOrDefault throws if more than one script shares the name.
                var script = context.Scripts.SingleOrDefault(s => s.ScriptName == name);
                if (script != null)
                    context.Scripts.DeleteOnSubmit(script);
                else
                    throw new DataIntegrityException(string.Format("No script named {0} exists.", name));
                // Delete only reaches the database here; the exception above prevents reaching it
                // for an unknown name.
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Disposes the store.
        /// </summary>
        /// <remarks>It is safe to call Dispose multiple times.</remarks>
        public void Dispose()
        {
            // The connection is only dropped, not closed; the caller keeps ownership of it.
            _connection = null;
            _disposed = true;
        }
    }    
}
