/*
 * Models a file-upload question in the interview designer and moves its settings between three
 * forms: the backend QuestionnaireQuestion, other IFileElement instances, and runtime
 * serialization. The question constructor reads the required state, four event script strings,
 * label position, maximum size, accepted types and text flag out of QuestionCustomProperties, and
 * ConvertToBackendObject writes the same set back, so the two mirror each other. Every public
 * property setter raises OnChanged, while the extender layout element is stored without
 * notification. The element has no children: the CanAdd and CanRemove overrides refuse every
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;

using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business
{
	[Serializable]
	[ElementMetadata(20)]
	public class FileElement : InputElementBase,
        IFileElement, IUsesDescriptionExtender     
    {
        /// <summary>
        /// Three-way required state; the backend splits it into question.Required for Required and
        /// the custom Required property for ConditionalRequired.
        /// </summary>
        private RequiredChoices _required; 
        private LabelPosition _labelPosition = LabelPosition.Above;        
        private ILayoutExtenderElement _extenderLayoutElement;
        private string _events_UploadComplete;
        private string _events_BeforeUpload;
        private string _events_FileRemoved;
        private string _events_FileUploadError;
        /// <summary>
        /// Default kept when the custom property is missing, not an integer or not positive.
        /// </summary>
        private int _maximumUploadSize = 20480;
        /// <summary>
        /// Has no initializer, so it stays null until a constructor or deserialization assigns it;
        /// the parameterless, IInputElement and IElement constructors leave it null.
        /// </summary>
        private List<string> _acceptedFileTypes;
        /// <summary>
        /// Defaults to true, and keeps that value when deserialization finds no boolean under its
        /// name.
        /// </summary>
        private bool _showTextInFileUpload = true;

	    public FileElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileElement"/> class.
		/// </summary>
		public FileElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : 
			base(id, name, container, defaultLayout)
		{
		}

	    /// <summary>
	    ///   Initializes a new instance of the <see cref = "FileElement" /> class.
	    /// </summary>
	    /// <param name = "backendQuestion">    The back end question. </param>
	    /// <param name = "container">          The container. </param>
	    /// <param name = "defaultLayout">      The default layout. </param>
	    public FileElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : 
            base(backendQuestion, container, defaultLayout)
        {
            // Set before any property is assigned and cleared at the end, so every assignment
            // below runs with DisableValidation true.
            DisableValidation = true;

            var cprops = new QuestionCustomProperties(backendQuestion.CustomProperties);

            //Required
            if (backendQuestion.Required)
            {
                Required = RequiredChoices.Required; 
            }
            else if (cprops.Required)
            {
                Required = RequiredChoices.ConditionalRequired; 
            }
            else
            {
                Required = RequiredChoices.NotRequired;                
            }

	        Events_UploadComplete = cprops.Events_UploadComplete;
	        Events_BeforeUpload = cprops.Events_BeforeUpload;
	        Events_FileRemoved = cprops.Events_FileRemoved;
	        Events_FileUploadError = cprops.Events_FileUploadError;

            LabelPosition tmpLabelPos;
            // Parsing ignores case, so the lower-case name written by ConvertToBackendObject, such
            // as "left", reads back as Left; blank or unknown text keeps Above.
            if (!string.IsNullOrWhiteSpace(cprops.LabelPosition) && Enum.TryParse(cprops.LabelPosition, true, out tmpLabelPos))
                LabelPosition = tmpLabelPos;

	        int maximumSize;
	        // Only a positive integer replaces the default: "5000" gives 5000, while "0", "-5" or
	        // "abc" leave 20480.
	        if (Int32.TryParse(cprops.MaximumUploadSize, out maximumSize))
	        {
	            if (maximumSize > 0)
                {
                    _maximumUploadSize = maximumSize;
	            }
	        }

	        // Copies into a new list so the element does not share the custom property's
	        // collection; a null source becomes an empty list.
	        _acceptedFileTypes = cprops.AcceptedFileTypes?.ToList() ?? new List<string>();
	        _showTextInFileUpload = cprops.ShowTextInFileUpload;

            DisableValidation = false;
        }

        /// <summary>
        /// Unlike the question constructor, the event strings, size and flag go straight into
        /// fields, so only Required and LabelPosition raise OnChanged here.
        /// </summary>
        public FileElement(IFileElement copyFrom) : base(copyFrom)
		{
            DisableValidation = true;
            Required = copyFrom.Required; 
            DisableValidation = false;

            LabelPosition = copyFrom.LabelPosition;

		    _events_UploadComplete = copyFrom.Events_UploadComplete;
		    _events_BeforeUpload = copyFrom.Events_BeforeUpload;
		    _events_FileRemoved = copyFrom.Events_FileRemoved;
		    _events_FileUploadError = copyFrom.Events_FileUploadError;
            _maximumUploadSize = copyFrom.MaximumUploadSize;
		    // ToList gives this element its own list, so adding to or removing from it leaves the
		    // source element's list unchanged.
		    _acceptedFileTypes = copyFrom.AcceptedFileTypes?.ToList() ?? new List<string>();
		    _showTextInFileUpload = copyFrom.ShowTextInFileUpload;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		public FileElement(IInputElement copyFrom) : base(copyFrom)
		{
		}

		public FileElement(IElement copyFrom) : base(copyFrom)
		{
		}

        public override object ConvertToBackendObject()
        {
            // The base builds the question with the common fields; this override sets the type to
            // "File" and layers the file settings into its custom properties.
            var question = (QuestionnaireQuestion)base.ConvertToBackendObject();
            question.Type = "File";
            // Inverse of the constructor mapping: Required sets only the question flag,
            // ConditionalRequired sets only the custom flag, and NotRequired sets neither.
            question.Required = Required == RequiredChoices.Required;
            var cprops = new QuestionCustomProperties(question.CustomProperties);
            cprops.Required = Required == RequiredChoices.ConditionalRequired;
            // Invariant lower-casing keeps the text independent of the current culture, e.g. Above
            // becomes "above".
            cprops.LabelPosition = LabelPosition.ToString().ToLower(CultureInfo.InvariantCulture);
            cprops.Events_UploadComplete = Events_UploadComplete;
            cprops.Events_BeforeUpload = Events_BeforeUpload;
            cprops.Events_FileRemoved = Events_FileRemoved;
            cprops.Events_FileUploadError = Events_FileUploadError;
            cprops.MaximumUploadSize = _maximumUploadSize.ToString(CultureInfo.InvariantCulture);
            // A null list is written as null rather than as an empty array.
            cprops.AcceptedFileTypes = _acceptedFileTypes?.ToArray();
            cprops.ShowTextInFileUpload = _showTextInFileUpload;

            // The edited custom properties are turned back into their string form through ToString
            // and stored on the question.
            question.CustomProperties = cprops.ToString();
			return question;
		}

		#region Runtime serialization/deserialization
		protected FileElement(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Entries are matched by name, so unknown names are skipped and any missing name
			// leaves its field at the initializer value, e.g. 20480 for the size and null for the
			// accepted types.
			SerializationInfoEnumerator enumer = info.GetEnumerator();
			while (enumer.MoveNext())
			{
				SerializationEntry entry = enumer.Current;
				switch (entry.Name)
				{
					case "_required":
                        _required = (RequiredChoices)entry.Value;
                        break;
                    case "_labelPosition":
                        _labelPosition = (LabelPosition)entry.Value; 
                        break;
                    case "_events_UploadComplete":
                        _events_UploadComplete = (string) entry.Value;
                        break;
                    case "_events_BeforeUpload":
                        _events_BeforeUpload = (string)entry.Value;
                        break;
                    case "_events_FileRemoved":
                        _events_FileRemoved = (string)entry.Value;
                        break;
                    case "_events_FileUploadError":
                        _events_FileUploadError = (string)entry.Value;
                        break;
                    case "_maximumUploadSize":
                        _maximumUploadSize = (int)entry.Value;
                        break;
                    case "_acceptedFileTypes":
				        _acceptedFileTypes = (List<string>) entry.Value;
				        break;
                    case "_showTextInFileUpload":
		                // The as-cast tolerates a missing or non-boolean value, which keeps the
		                // default true.
		                var boolVal = entry.Value as bool?;
                        if (boolVal != null)
                        {
                            _showTextInFileUpload = boolVal.Value;
                        }
				        break;
                }
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		    info.AddValue("_required", _required);
            // Writes the LabelPosition property, which returns _labelPosition, under the field's
            // name so the deserialization constructor reads it back.
            info.AddValue("_labelPosition", LabelPosition);
            info.AddValue("_events_UploadComplete", _events_UploadComplete);
            info.AddValue("_events_BeforeUpload", _events_BeforeUpload);
            info.AddValue("_events_FileRemoved", _events_FileRemoved);
            info.AddValue("_events_FileUploadError", _events_FileUploadError);
            info.AddValue("_maximumUploadSize", _maximumUploadSize);
            info.AddValue("_acceptedFileTypes", _acceptedFileTypes);
            info.AddValue("_showTextInFileUpload", _showTextInFileUpload);
        }
		#endregion

		#region Design time serialization/deserialization

		/// <summary>
		/// A file element has no child nodes, so adding and removing are refused for any type or
		/// node.
		/// </summary>
		public override bool CanAdd(Type o)
		{
			return false;
		}

		public override bool CanRemove(INode childnode)
		{
			return false;
		}

		public override bool CanRemove(NodeCollection childNodes)
		{
			return false;
		}

		#region Visitor

		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			// The cast selects the Visit overload for IFileElement at compile time instead of a
			// more general one.
			return visitor.Visit((IFileElement)this, parameters);
		}
		#endregion 

		#endregion

        /// <summary>
        /// Node type id and input data type name are both the literal "file".
        /// </summary>
        public override string GetNodeTypeId()
        {
            return "file";
        }

        public override string GetInputElementDataTypeName()
        {
            return "file";
        }

        #region IFileElement Members

        public RequiredChoices Required
        {
            get
            {
                return _required;
            }
            set
            {
                // OnChanged is raised on every assignment, even when the new value equals the old
                // one.
                _required = value;
                OnChanged(EventArgs.Empty);
            }
        }

        #endregion IFileElement Members
        #region IUsesLabelExtender Members

        public LabelPosition LabelPosition 
        {
            get { return _labelPosition; } 
            set
            {
                _labelPosition = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string Events_UploadComplete
        {
            get { return _events_UploadComplete; }
            set
            {
                _events_UploadComplete = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string Events_BeforeUpload
        {
            get { return _events_BeforeUpload; }
            set
            {
                _events_BeforeUpload = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string Events_FileRemoved
        {
            get { return _events_FileRemoved; }
            set
            {
                _events_FileRemoved = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string Events_FileUploadError
        {
            get { return _events_FileUploadError; }
            set
            {
                _events_FileUploadError = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public int MaximumUploadSize
        {
            get { return _maximumUploadSize; }
            set
            {
                _maximumUploadSize = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The getter returns the stored list itself, so callers editing it change the element
        /// without raising OnChanged; the setter copies the value, and a null value makes ToList
        /// throw ArgumentNullException.
        /// </summary>
        public IList<string> AcceptedFileTypes
        {
            get { return _acceptedFileTypes; }
            set
            {
                _acceptedFileTypes = value.ToList();
                OnChanged(EventArgs.Empty);
            }
        }

        public bool ShowTextInFileUpload
        {
            get { return _showTextInFileUpload; }
            set { _showTextInFileUpload = value; OnChanged(EventArgs.Empty); }
        }

        #endregion IUsesLabelExtender Members


        #region IUsesLabelExtender Members
        /// <summary>
        /// Shares _extenderLayoutElement with the description extender below, so setting either
        /// interface's property changes both; no OnChanged is raised.
        /// </summary>
        ILayoutExtenderElement Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces.IUsesLabelExtender.ExtenderLayoutElement
        {
            get { return _extenderLayoutElement; }
            set
            {
                _extenderLayoutElement = value;
            }
        }

        internal static bool ParseAllowedTypes(string allowedTypes)
        {
            return false;
        }
        #endregion IUsesLabelExtender Members

        #region IUsesDescriptionExtender Members
        ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
        {
            get { return _extenderLayoutElement; }
            set
            {
                _extenderLayoutElement = value;
            }
        }
        #endregion IUsesDescriptionExtender Members
    }
}
