using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    /// <summary>
    /// Op basisniveau implementeert een activiteit de <see cref="IActivity"/> interface.
    /// </summary>
    [Serializable]
    public abstract class ActivityBase : WorkflowItemBase, IActivity
    {
        
        private ContentId _interviewId;

        
        #region Construction
        /// <summary>
        /// Objecten deserializeren
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ActivityBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reads back the key that GetObjectData writes; the two names must stay identical or
            // older saved workflows lose their questionnaire reference on load.
            _interviewId = (ContentId)info.GetValue("_interviewId", typeof(ContentId));
        }

        /// <summary>
        /// Objecten serializeren
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Key must match the deserialization constructor; renaming it breaks reading
            // previously saved streams.
            info.AddValue("_interviewId", _interviewId);
        }

        /// <summary>
        /// Initializeert een instantie van de <see cref="ActivityBase"/> klasse.
        /// </summary>
        protected ActivityBase()
        {
        }

        /// <summary>
        /// Initializeert een instantie van de <see cref="ActivityBase"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        protected ActivityBase(string id)
            : base(id)
        {
        }

        /// <summary>
        /// Kopieert een <see cref="IActivity"/> object.
        /// </summary>
        /// <param name="copyFrom"></param>
        /// <exception cref="ArgumentNullException">
        /// 	<paramref name="copyFrom"/> is ongedefineerd.</exception>
        protected ActivityBase(IActivity copyFrom) : base(copyFrom)
        {
            // The check runs only after the base copy constructor has already used copyFrom, so a
            // null argument may fail there first.
            if (copyFrom == null)
            {
                throw new ArgumentNullException("copyFrom");
            }
            _interviewId = copyFrom.InterviewId;
        }
        #endregion Construction
        /// <summary>
        /// Gets or sets the interview id.
        /// </summary>
        /// <value>De bronvragenlijst van het bestand of de snelrapportage.</value>
        [LocalizedDescription("InterviewId_desc", typeof(IActivity))]
        [LocalizedName("InterviewId_txt", typeof(IActivity))]        
        [Editor(typeof(QuestionnaireReferenceTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(410)]
        [Category("Interview")]
        [TypeConverter(typeof(ContentIdTypeConverter))]
        public virtual ContentId InterviewId
        {
            get
            {
                return _interviewId;
            }
            set
            {
                _interviewId = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can add the specified type of node.
        /// </summary>
        /// <param name="o">De te controleren <see cref="Node"/> object.</param>
        /// <returns>
        /// <see langword="true"/> wanneer <paramref name="o"/> toegevoegd kan worden aan het huidige knooppunt; anders, <see langword="false"/>.
        /// </returns>
        public override bool CanAdd(Type o)
        {
       	    // Activities are leaves in the workflow tree: no node type can ever be added beneath
       	    // one.
       	    return false;
        }

        /// <summary>
        /// Bepaalt of een node verwijderd kan worden
        /// </summary>
        /// <param name="childnode">het te verwijderen object</param>
        /// <returns>true als het object verwijderd mag worden.</returns>
        public override bool CanRemove(INode childnode)
        {
            return true;
        }

        /// <summary>
        /// Can the current node be removed from its parent.
        /// </summary>
        /// <param name="childNodes">The child nodes.</param>
        /// <returns><c>true</c> if this <see cref="Node"/> can be removed to its parent; otherwise, <c>false</c>.</returns>
        public override bool CanRemove(NodeCollection childNodes)
        {
            return true;
        }

        /// <summary>
        /// Applies the template.
        /// </summary>
        /// <param name="templateFactory">The template factory.</param>
        /// <param name="forceOverwrite">if set to <c>true</c> [force overwrite].</param>
        public override void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite)
        {
            base.ApplyTemplate(templateFactory, forceOverwrite);

            // Only replaces the questionnaire when overwriting is forced, when none is set, or
            // when the current one is itself a template, so a questionnaire the user chose
            // survives a normal template pass.
            if (forceOverwrite || this.InterviewId == null || this.InterviewId.IsTemplateId)
            {
                this.InterviewId = templateFactory.GetTemplateItemReference("WorkflowDesigner_DefaultQuestionnaire.ocqx");
            }
        }

        /// <summary>
        /// Removes the templates.
        /// </summary>
        public override void RemoveTemplates()
        {

            // ToArray takes a snapshot first, because removing from Scripts while enumerating the
            // live query would invalidate the enumerator.
            foreach (var item in this.Scripts.Where(item => item.IsTemplateId).ToArray())
            {
                this.Scripts.Remove(item);
            }
            // A user-chosen questionnaire is kept; only a template reference is cleared, leaving
            // InterviewId null.
            if (this.InterviewId != null && this.InterviewId.IsTemplateId)
            {
                this.InterviewId = null;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.Collections.Generic.IEnumerable<ContentId>"/> that represents an enumeration of the external references.
        /// </summary>
        /// <returns>An <see cref="System.Collections.Generic.IEnumerator<ContentId>"/> containing the external ids.</returns>
        public override IEnumerable<ContentId> GetExternalResources()
        {
            // Base resources are yielded before the questionnaire, so callers see inherited
            // references first and the interview id last.
            foreach (var resourceId in this.GetBaseExternalResources())
            {                
                yield return resourceId;
            }

            // When no questionnaire is set, nothing extra is yielded rather than a null entry.
            if (this.InterviewId != null)
            {
                yield return this.InterviewId;
            }
        }

        /// <summary>
        /// Returns a <see cref="IEnumerable<ContentId>"/> that represents an enumeration of the external references.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/>containing the external ids.</returns>
        private IEnumerable<ContentId> GetBaseExternalResources()
        {
            return base.GetExternalResources();
        }

        /// <summary>
        /// Gets the attempt to automatically close the activity.
        /// </summary>
        /// <returns><c>True</c> indien OCMS geprobeert moet worden het huidige activiteit te gaan afsluiten; anders <c>false</c>.</returns>
        public virtual bool GetAttemptAutoClose()
        {
            return false;
        }

        /// <summary>
        /// Gets the name of the interview data identifier.
        /// This function should be unique for all activities.
        /// If not set in the active document, it is set to the unique id.
        /// </summary>
        /// <returns>The name of the interview data.</returns>
        public string GetFormDataPrefix()
        {
            // With no questionnaire the node's UniqueID is used, so the prefix still differs per
            // activity; with one, two activities sharing a questionnaire get the same prefix.
            if (InterviewId == null)
            {
                return this.UniqueID;
            }
            else
            {
                return InterviewId.Name;
            }
        }

        /// <summary>
        /// Activities hold no transaction of their own; the nearest ancestor that returns one is
        /// used, and null comes back when no ancestor has one or there is no parent.
        /// </summary>
        public override ITransaction GetTransaction()
        {
            INode currentParent = this.Parent;
            ITransaction t = null;
            while (currentParent != null)
            {
                if ((t = currentParent.GetTransaction()) == null)
                {
                    currentParent = currentParent.Parent;
                }
                else
                {
                    break;
                }
            }
            return t;
        }
    }
}
