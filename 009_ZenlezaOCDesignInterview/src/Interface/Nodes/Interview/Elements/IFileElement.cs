/*
 * Contract for a file-upload question: required state, label placement, four event script strings,
 * size limit, accepted types and text flag, plus the label and description extender interfaces
 * that FileElement implements.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
	public interface IFileElement : IInputElement, IUsesLabelExtender, IUsesDescriptionExtender
	{
        RequiredChoices Required { get; set; }
        LabelPosition LabelPosition { get; set; }
        string Events_UploadComplete { get; set; }
        string Events_BeforeUpload { get; set; }
        string Events_FileRemoved { get; set; }
        string Events_FileUploadError { get; set; }
        int MaximumUploadSize { get; set; }
        IList<string> AcceptedFileTypes { get; set; }
        bool ShowTextInFileUpload { get; set; }
	}
}
