/*
 * Turns node-type id strings into new, empty node and activity objects, and offers typed methods
 * for building workflow parts. CreateNode is one switch over fixed ids. The typed methods call the
 * same constructors directly. The two methods that take a ContentId pass the new activity through
 * PrefillActivityFromId, which copies the content item's name, text and description into it. Every
 * call returns a new object, and the factory itself keeps no state.
 */
using System;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
  /// <summary>
  /// Creates nodes and activities.
  /// </summary>
  public sealed class NodeFactory : INodeFactory, IActivityFactory
  {
    /// <summary>
    /// The shared instance is typed as INodeFactory, so callers that need the IActivityFactory
    /// methods must cast it.
    /// </summary>
    public static readonly INodeFactory Instance = new NodeFactory();
    #region Constructors (1) 

    /// <summary>
    /// The private constructor makes Instance the only way to get a factory.
    /// </summary>
    private NodeFactory()
    { }
    #endregion Constructors 

    #region Methods (25) 
    #region Public Methods (16) 



    /// <summary>
    /// Create a node from its id.
    /// </summary>
    /// <param name="nodeTypeId">The id</param>
    /// <returns>The node.</returns>
    public INode CreateNode(string nodeTypeId)
    {
      // Without this check, a null id would fall through to the default case and return null,
      // looking the same as an unknown id.
      if (nodeTypeId == null) throw new ArgumentNullException("nodeTypeId");

      // A string switch compares ids exactly, so "Page" does not match "page" and returns null.
      switch (nodeTypeId)
      {
        case "invitation_commit":
          return new CommitInvitationActivity();
        case "infopath":
          return new InfoPathActivity();
        case "datasubmit":
          return new DataSubmitActivity();
        case "interview":
          return new InterviewActivity();
        case "invitation":
          return new InvitationActivity();
        case "script":
          // "script" is a known id, but it throws instead of returning null, so callers can tell
          // it apart from an unknown id.
          throw new NotSupportedException();
        case "signing":
          return new SigningActivity();
        // "group" builds a WorkflowGroup, while "interview_group" below builds the interview
        // Group; the two ids must not be swapped.
        case "group":
          return new WorkflowGroup();
        case "transaction":
          return new Transaction();
        case "project":
          return new Project();

        case "button":
          return new ButtonElement();
        case "checkbox":
          return new CheckBoxElement();
        case "codepicker":
          return new CodepickerElement();
        case "divider":
          return new DividerElement();
        case "dropdown":
          return new DropDownElement();
        case "filestore":
          return new FilestoreElement();
        case "header":
          return new HeaderElement();
        case "helptext":
          return new HelpTextElement();
        case "html":
          return new HTMLElement();
        case "iframe":
          return new IFrameElement();
        case "image":
          return new ImageElement();
        case "label":
          return new LabelElement();
        case "link":
          return new LinkElement();
        case "radiobutton":
          return new RadioButtonElement();
        case "signapplet":
          return new SignAppletElement();
        case "streamer":
          return new StreamerElement();
        case "textarea":
          return new TextAreaElement();
        case "textbox":
          return new TextBoxElement();
        case "variable":
          return new VariableElement();
        case "page":
          return new Page();
        case "interview_group":
          return new Group();
        // This uses the parameterless Questionnaire constructor, so the node starts with default
        // metadata and a random FormId in the 100000–999998 range until it is loaded or edited.
        case "questionnaire":
          return new Questionnaire();
        case "option":
          return new Option();
        case "resume":
          return new EmailResumeLinkActivity();
        case "dynamicdropdown":
          return new DynamicDropDownElement();
        case "annotation":
          return new AnnotationElement();
        // Any id not listed gives null, so callers must check the result.
        default:
          return null;
      }
    }

    #endregion Public Methods 

    #region IActivityFactory Members

    public IRole CreateRole()
    {
      return new Role();
    }

    #endregion

    #region ICustomerActivityFactory Members

    public IProject CreateProject()
    {
      return new Project();
    }

    public IWorkflowGroup CreateGroup()
    {
      return new WorkflowGroup();
    }

    public IDataCollectionActivity CreateInterviewActivity()
    {
      return new InterviewActivity();
    }

    public ISigningActivity CreateSigningActivity()
    {
      return new SigningActivity();
    }

    public Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities.IEmailInvitationActivity CreateInvitationActivity(IRole invitee)
    {
      return new InvitationActivity(invitee);
    }

    public IEmailResumeLinkActivity CreateResumeLink()
    {
      return new EmailResumeLinkActivity();
    }

    /// <summary>
    /// Unlike the parameterless overload, this one fills the activity from the given content item
    /// before returning it.
    /// </summary>
    public Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities.ICustomInterviewActivity CreateInterviewActivity(ContentId id)
    {
      InterviewActivity activity = new InterviewActivity();
      PrefillActivityFromId(activity, id);
      return activity;
    }

    private static void PrefillActivityFromId(IActivity activity, ContentId id)
    {
      // If id is null, the activity keeps its constructor defaults and no exception is thrown.
      if (id != null)
      {
        activity.Text = id.FriendlyName;
        // The activity Id is built from id.Name by Validation.CreateValidId, with '_' passed as
        // the character argument, not copied directly.
        activity.Id = Validation.CreateValidId(id.Name, '_');
        activity.Description = id.Description;
        // The ContentId object itself is stored, so the activity refers back to the content item
        // it was built from.
        activity.InterviewId = id;
      }
    }

    public IInfoPathActivity CreateInfoPathActivity(ContentId id)
    {
      InfoPathActivity activity = new InfoPathActivity();
      // InfoPath activities share the same prefill, including setting InterviewId.
      PrefillActivityFromId(activity, id);
      return activity;
    }

    public IDataSubmitActivity CreateDataSubmitActivity()
    {
      return new DataSubmitActivity();
    }

    #endregion
    #endregion
  }
}
