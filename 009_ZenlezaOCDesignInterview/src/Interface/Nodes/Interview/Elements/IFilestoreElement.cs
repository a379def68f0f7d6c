/*
 * Declares the settings of an element that uploads to the file store: the upload's description,
 * password, identifier and metadata; default credentials and security; and the variable names it
 * works with. It also declares which input fields and tooltips are shown, the document types as a
 * string-to-string map, size and file type limits, and a Mode whose changes are announced by
 * ModeChanged.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// An element that uploads files to the file store.
    /// </summary>
    public interface IFilestoreElement : IElement
    {
        string CollectionUIDVariableName { get; set; }

        string FileDescription { get; set; }

        string Password { get; set; }

        string Identifier { get; set; }

        string MetaData { get; set; }

        string DefaultPassword { get; set; }

        string DefaultSecurity { get; set; }

        string DefaultUsername { get; set; }

        string OriginatorIDVariableName { get; set; }

        string OriginatorNameVariableName { get; set; }

        string FriendlyName { get; set; }

        bool ShowTooltips { get; set; }

        ModeChoices Mode { get; set; }

        bool ShowDescription { get; set; }

        bool ShowDocumentType { get; set; }

        bool ShowPassword { get; set; }

        bool ShowIdentifier { get; set; }

        bool ShowMetadata { get; set; }

        Dictionary<string, string> DocumentType { get; set; }

        bool UseDefaultText { get; set; }

        int MaximumUploadSize { get; set; }

        string AllowedFileTypes { get; set; }

        event EventHandler ModeChanged;
    }
}
