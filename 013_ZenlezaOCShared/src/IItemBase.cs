namespace Zenleza.OC.Shared
{
	using System;
    using System.Xml;    
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;

	using Zenleza.OC.Shared.Util;	
using Zenleza.OC.Shared.Interview.Runtime;

	/// <summary>
	/// Base interface for all workflow items i.e. activities, events and msgs.
	/// </summary>	
	public interface IItemBase : IDataEntity
	{
        /// <summary>
        /// Rule used to automatically add purposes when 
        /// this item changes state.
        /// </summary>
        string PurposeRule
        { get; set; }

		/// <summary>
		/// ID of the Item
		/// </summary>		
		long ActivityId { get; }
		
		/// <summary>
		/// GUID of the item. This is used by questionnaire engine.	
		/// </summary>
		Guid? ItemGuid { get; }

		/// <summary>
		/// Class name of the Item
		/// </summary>
		string ClassName { get; }

		/// <summary>
		/// Variables associated with the item.
		/// </summary>
		IDictionary<string, string> CustomData { get; }
		
		/// <summary>
		/// True if the item is active.
		/// </summary>
		bool Active { get; }

		/// <summary>
		/// Acl associated with the Item.
		/// </summary>
		IAcl Acl
		{ get; set; }

		/// <summary>
		/// True if this Item will be closed as soon as possible after the interview has been completed
		/// </summary>
		bool? AutoCloseIfPossible
		{ get; set; }

		/// <summary>
		/// Custom properties from the questionnaire. Usually and XML string
		/// </summary>
		string CustomProperties
		{ get; set; }

		/// <summary>
		/// The Interview associated with the Item.
		/// </summary>
		IInterviewSession Interview { get; }
	
		/// <summary>
		/// False if item is in Setup
		/// </summary>
		bool IsPlanningComplete
		{ get; set; }

		/// <summary>
		/// PlanningRef
		/// </summary>
		string PlanningRef
		{ get; set; }

		/// <summary>
		/// Collection of the purposes that the item is a member of.
		/// </summary>
		EntityCollection Purposes { get; }
		
		/// <summary>
		/// Collection of child items.
		/// </summary>
		NamedEntityCollection Children { get; }

		/// <summary>
		/// Items from which this item receives
		/// </summary>
		EntityCollection Predecessors { get; }

		/// <summary>
		/// Items that this item sends to
		/// </summary>
		EntityCollection Successors { get; }
	
		/// <summary>
		/// The index of the item used to sort the tree in clients.
		/// </summary>
		int SortOrder
		{get; set;}

		/// <summary>
		/// The Project that contains the Item.
		/// </summary>
		IProject Owner		
		{ get; }

		/// <summary>
		/// The parent Item.		
		/// </summary>		
		IItemBase Parent
		{ get; }

		/// <summary>
		/// The Item's scripts.
		/// </summary>
		/// <see cref="ScriptReference" />
		IList<ScriptReference> Scripts { get; }

		/// <summary>
		/// The current status of the event. Integer value from the xdb table WF_ACTIVITYQUE
		/// </summary>
		int Status { get; }

		/// <summary>
		/// True if this Item and its parents are active.
		/// </summary>
		/// <remarks>
		/// This uses caching to speedup queries. The cache is not provided by the caller.
		/// For repeated calls, consider using the override that accepts a cache.
		/// </remarks>
		bool IsEffectivelyActive { get; }
		
		/// <summary>
		/// True if this Item and its parents are active.
		/// </summary>
		/// <remarks>
		/// This uses caching to speedup queries.      
		/// </remarks>
		bool IsEffectivelyActiveCached(IDictionary<IItemBase, bool> resultCache);

		/// <summary>
		/// True if this Item can be started.
		/// </summary>
		bool CanStart { get; }


		/// <summary>
		/// True if this Item can be started.
		/// </summary>
		bool CanStartInterview { get; }

		/// <summary>
		/// True if this Item can be closed.
		/// </summary>
		bool CanClose { get; }

		/// <summary>
		/// Activates this item.
		/// </summary>
		void Activate();

		/// <summary>
		/// Reverses Activate(); Active then reads false.
		/// </summary>
		void Deactivate();

	    /// <summary>
	    /// Add a purpose to this item. Only valid for PENDING item's 
	    /// DEFERRED is supported for pending project and child items.
	    /// </summary>
	    /// <param name="purpose">
	    /// The IPurpose to add.
	    /// </param>
	    void AddPurpose(IPurpose purpose);

	    /// <summary>
	    /// Remove the purpose from the item.
	    /// </summary>
	    /// <param name="purpose"></param>
	    void RemovePurpose(IPurpose purpose);

	    /// <summary>
	    /// Apply purpose rules once.
	    /// </summary>
	    void CheckPurposes();

		/// <summary>
		/// Creates a new object with all activities properties.
		/// </summary>
		/// <returns></returns>
		IItemBase Clone();

		/// <summary>
		/// Clones the item under a new parent.
		/// </summary>
		/// <param name="newParent">
		/// The item to become the parent of the new object
		/// </param>
		/// <returns>
		/// A clone of the object poiting to the specific parent object.
		/// </returns>
		/// <remarks>
		/// This method can be used to export objects from one project
		/// to another. One could for instance load a Purpose object
		/// from one project and then clone it again using this method
		/// and assigning it to the new project (you'll probably want
		/// to use the AddChildItem() method for the actual assignment).
		/// </remarks>
		IItemBase Clone(IItemBase newParent);
		
		/// <summary>
		/// Creates a new child item
		/// </summary>		
		IItemBase CreateChildItem();		

		/// <summary>
		/// Intializes all item properties	
		/// </summary>
		/// <param name="owner"></param>		
		/// <param name="parent"></param>
		void InitNew(IProject owner, IItemBase parent);
		
		/// <summary>
		/// Creates a item's instance
		/// </summary>
		void Create();

		/// <summary>
		/// Starts the item
		/// </summary>		
		void Start();

		/// <summary>
		/// Starts the item's interview
		/// </summary>		
		void StartInterview();

		/// <summary>
		/// Closes the item's interview
		/// </summary>
		void CloseInterview();

		/// <summary>
		/// Closes the item
		/// </summary>		
		void Close();

		/// <summary>
		/// Reopen this item
		/// </summary>
		void Reopen();

		/// <summary>
		/// Resets the activity
		/// </summary>
		void Reset();
			
		/// <summary>
		/// Called from custom code. Executes any scripts defined for the specified event
		/// </summary>			
		object ExecuteScript(string scriptName, string eventName, ref object[] args);

		/// <summary>
		/// Called from custom code. Executes any scripts defined for the specified event
		/// </summary>			
		object ExecuteScript(string eventName, ref object[] args);

		/// <summary>
		/// Called from custom code. Executes any scripts defined for the specified event
		/// </summary>		
		void FireEvent(string eventName, EventArgs args);        
        
        /// <summary>
        /// Get the interview info
        /// </summary>
        /// <param name="rootNode"></param>
        void GetInterviewInfo(XmlElement rootNode);
        
        /// <summary>
        /// To get an interview page
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="readOnly"></param>
        /// <returns></returns>
        XmlNode GetInterviewPage(int pageNo, bool readOnly);
        
        /// <summary>
        /// SetInterview Answers
        /// </summary>
        /// <param name="answers"></param>        
        int SetInterviewAnswers(string answers);

        /// <summary>
        /// Get following interview page
        /// </summary>
        /// <param name="pageNo">Current page number</param>
        /// <param name="readOnly">Read only mode</param>
        /// <param name="xmlDocument">An instance of XMLDocument class</param>
        /// <returns>XmlNode</returns>
        XmlNode GetFollowingInterviewPage(int pageNo, bool readOnly, XmlDocument xmlDocument);

        /// <summary>
        /// Get previous interview page
        /// </summary>
        /// <param name="pageNo">Current page number</param>
        /// <param name="readOnly">Read only mode</param>
        /// <param name="xmlDocument">An instance of XMLDocument class</param>
        /// <returns>XmlNode</returns>
        XmlNode GetPreviousInterviewPage(int pageNo, bool readOnly, XmlDocument xmlDocument);

		/// <summary>
		/// Try to close an interview automatically
		/// </summary>
		void AttemptAutocloseInterview();


		/// <summary>
		/// Resets interview related fields and user variables set by the interview
		/// </summary>
		void ResetInterviewSession();
        /// <summary>
        /// The context attached by AttachExecutionContext, used while the item runs under a
        /// request.
        /// </summary>
        IOcExecutionContext ExecutionContext { get; }
        /// <summary>
        /// Binds the item to a request context; pair it with DetachExecutionContext when the
        /// request ends.
        /// </summary>
        void AttachExecutionContext(IOcExecutionContext context);
        /// <summary>
        /// Releases the context attached by AttachExecutionContext.
        /// </summary>
        void DetachExecutionContext();
    }
}
