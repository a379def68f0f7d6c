using System;
using System.Collections.Generic;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Supplies export plug-in types by export type name.
    /// </summary>
    public interface IPlugInLoader
    {
        /// <summary>
        /// Gets the export type names of the plug-ins found.
        /// </summary>
        ICollection<string> GetPlugInNames();

        /// <summary>
        /// Gets the plug-in type for an export type name.
        /// </summary>
        Type GetPlugInType(string plugInName);
    }
}
