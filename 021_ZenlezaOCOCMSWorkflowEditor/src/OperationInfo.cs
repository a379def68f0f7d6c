namespace Zenleza.OC.OCMS.WorkflowEditor
{
	/// <summary>
	/// Represents metadata structure containing information
	/// about whether an operation can take place or not.
	/// </summary>
	public struct OperationInfo
	{ 
		/// <summary>
		/// Fields are set only by the constructor. default(OperationInfo) reports CanExecute false
		/// with null strings.
		/// </summary>
		private bool canExecute;
		private string caption;
		private string description;
		private string operationName;

		/// <summary>
		/// caption and description are the message box title and text, used when canExecute is
		/// false.
		/// </summary>
		public OperationInfo(bool canExecute, string caption, string description, string operationName)
		{
			this.canExecute = canExecute;
			this.caption = caption;
			this.description = description;
			this.operationName = operationName;
		}
		
		/// <summary>
		/// Gets whether the operation can be executed
		/// </summary>
		public bool CanExecute 
		{ 
			get
			{
				return canExecute;
			}
		}

		/// <summary>
		/// Gets the caption for the message box
		/// </summary>
		public string Caption
		{
			get
			{
				return caption;
			}
		}

		/// <summary>
		/// If operation cannot be executed, description contains the information 
		/// about why not.
		/// </summary>
		public string Description
		{ 
			get
			{
				return description;
			}
		}

		/// <summary>
		/// Gets the description to add to a caption for the message box
		/// </summary>
		public string OperationName
		{ 
			get
			{
				return operationName;
			}
		}
	}	
}
