using System;

namespace Zenleza.DataExport
{
    /// <summary>
    /// An attribute that should be applied to classes implementing classes that are meant to serve as
    /// data export plug-ins.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class DataExportPlugInAttribute : Attribute
    {
        /// <summary>
        /// Creates a new <see cref="DataExportPlugInAttribute"/>.
        /// </summary>
        /// <param name="exportTypeName">The name of the export type that the attributed class provides.</param>
        public DataExportPlugInAttribute(string exportTypeName)
        {
            // The name is stored as given; nothing here checks it for null or checks it against
            // the types the factory handles.
            this.exportTypeName = exportTypeName;
        }

        /// <summary>
        /// Gets the name of the export type that the attributed class provides.
        /// </summary>
        /// <value>The name of the export type that the attributed class provides.</value>
        public string ExportTypeName
        {
            // The attribute sits on the plug-in class itself, one per class and not inherited, so
            // every subclass must declare its own.
            get { return exportTypeName; }
        }

        readonly string exportTypeName;
    }
}
