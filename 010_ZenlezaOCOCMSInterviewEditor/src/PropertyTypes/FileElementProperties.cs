/*
 * Exposes the settings of a file upload element to a property grid. Each getter reads straight
 * from the wrapped node. Each setter does not write the node itself: it builds a SetValueCommand
 * carrying the new value and the property's name, then hands it to the base class's
 * _ExecuteCommand. Labels, descriptions, categories and defaults come from the attributes, and
 * some of these borrow resource text from other property classes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using Zenleza.OC.OCMS.Localization;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Commands;

using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class FileElementProperties : InputElementProperties
    {
        /// <summary>
        /// The base class keeps the node and the command stack. The node must implement
        /// IFileElement, because Node casts it and any other node throws InvalidCastException on
        /// the first property read.
        /// </summary>
        public FileElementProperties(Zenleza.OC.Design.Interview.Business.Nodes.INode node,Zenleza.OC.Design.Common.LegacyFramework.CommandStack commandStack)
            : base(node, commandStack)
        {

        }

        /// <summary>
        /// Hides the base Required so the grid shows this member, while its label and description
        /// are looked up against the TextInputElementProperties resources.
        /// </summary>
        [
        LocalizedName("Required_txt", typeof(TextInputElementProperties)),
        LocalizedDescription("Required_desc", typeof(TextInputElementProperties)),
        DefaultValue(RequiredChoices.NotRequired),
        ]
        public new RequiredChoices Required
        {
            get { return Node.Required; }
            set { _ExecuteCommand(new Zenleza.OC.Design.Interview.Business.Commands.SetValueCommand(Node, value, "Required")); }
        }

        /// <summary>
        /// Hidden from the grid, this narrows the base node to IFileElement so the properties below
        /// can reach file-specific members.
        /// </summary>
        [
        Browsable(false),
        ]
        public new IFileElement Node
        {
            get { return (IFileElement)_node; }
        }
        /// <summary>
        /// The four event properties share the Events category and an empty default, so an empty
        /// handler string is shown as unchanged.
        /// </summary>
        [LocalizedName("Events_UploadComplete_txt", typeof(FileElementProperties)), LocalizedDescription("Events_UploadComplete_desc", typeof(FileElementProperties)), DefaultValue(""),LocalizedCategory("Events")]
        public virtual string Events_UploadComplete
        { get { return Node.Events_UploadComplete; } set { _ExecuteCommand(new SetValueCommand(Node, value, "Events_UploadComplete")); } }

        [LocalizedName("Events_BeforeUpload_txt", typeof(FileElementProperties)), LocalizedDescription("Events_BeforeUpload_desc", typeof(FileElementProperties)), DefaultValue(""), LocalizedCategory("Events")]
        public virtual string Events_BeforeUpload
        { get { return Node.Events_BeforeUpload; } set { _ExecuteCommand(new SetValueCommand(Node, value, "Events_BeforeUpload")); } }

        [LocalizedName("Events_FileRemoved_txt", typeof(FileElementProperties)), LocalizedDescription("Events_FileRemoved_desc", typeof(FileElementProperties)), DefaultValue(""), LocalizedCategory("Events")]
        public virtual string Events_FileRemoved
        { get { return Node.Events_FileRemoved; } set { _ExecuteCommand(new SetValueCommand(Node, value, "Events_FileRemoved")); } }

        [LocalizedName("Events_FileUploadError_txt", typeof(FileElementProperties)), LocalizedDescription("Events_FileUploadError_desc", typeof(FileElementProperties)), DefaultValue(""), LocalizedCategory("Events")]
        public virtual string Events_FileUploadError
        { get { return Node.Events_FileUploadError; } set { _ExecuteCommand(new SetValueCommand(Node, value, "Events_FileUploadError")); } }

        /// <summary>
        /// Its text resources come from FilestoreProperties rather than from this class.
        /// </summary>
        [LocalizedName("MaximumUploadSize_txt", typeof(FilestoreProperties)), LocalizedDescription("MaximumUploadSize_desc", typeof(FilestoreProperties))]
        [DefaultValue(20480)]
        public int MaximumUploadSize
        { get { return Node.MaximumUploadSize; } set { _ExecuteCommand(new SetValueCommand(Node, value, "MaximumUploadSize")); } }

        /// <summary>
        /// The list is shown and edited through AllowedFileTypesTypeConverter, and the whole list
        /// is passed as a single command value.
        /// </summary>
        [LocalizedName("AcceptedFileTypes_txt", typeof(FileElementProperties)), LocalizedDescription("AcceptedFileTypes_desc", typeof(FileElementProperties))]
        [DefaultValue(20480)]
        [TypeConverter(typeof(Zenleza.OC.OCMS.InterviewEditor.TypeConverters.AllowedFileTypesTypeConverter))]
        public IList<string> AcceptedFileTypes
        { get { return Node.AcceptedFileTypes; } set { _ExecuteCommand(new SetValueCommand(Node, value, "AcceptedFileTypes")); } }

        /// <summary>
        /// Grouped under Appearance and shown as unchanged while it stays true.
        /// </summary>
        [LocalizedName("ShowTextInFileUpload_txt", typeof(FileElementProperties)), LocalizedDescription("ShowTextInFileUpload_desc", typeof(FileElementProperties))]
        [LocalizedCategory("Appearance")]
        [DefaultValue(true)]
        public bool ShowTextInFileUpload
        { get { return Node.ShowTextInFileUpload; } set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowTextInFileUpload")); } }
    }
}
