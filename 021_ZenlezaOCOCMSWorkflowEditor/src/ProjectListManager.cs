/*
 * Holds what the editor keeps for each open project: where it came from, its source type,
 * credentials, a server security token and a UI model built from the project. The collection
 * stores these records in a list for access by position and in a hashtable for lookup by Project.
 * Add and Remove update both stores.
 */
using System;
using System.Collections;
using System.IO;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
	public class ProjectInformation
	{
		#region Fields
		private string _location;
		private ProjectType _type;
		private Project _prj;
		private string _securityToken;
		#endregion
		#region Properties
		public string Location
		{
			get { return _location; }
			set { _location = value; }
		}
		public ProjectType Type
		{
			get { return _type; }
			set { _type = value; }
		}
		public Project Project
		{
			get { return _prj; }
			set
			{
				// Assigning a different project rebuilds Model from it; assigning the same one
				// keeps the current model.
				if (_prj != value)
				{
					_prj = value;
					model = StaticDataUIModel.GetModel(value);
				}
			}
		}
		public string SecurityToken
		{
			get { return _securityToken; }
			set { _securityToken = value; }
		}
		public Credentials Credentials { set; get; }

		private StaticDataUIModel model;
		public StaticDataUIModel Model { get { return model; } }
		#endregion //Properties
		public enum ProjectType
		{
			New, File, Server, None
		}
		public ProjectInformation(ProjectType type, string location, Project project, Credentials credentials, string securityToken)
		{
			this._location = location;
			this._type = type;
			this._prj = project;
			Credentials = credentials;
			// The token is kept only for Server projects; for other types it stays null.
			if (type == ProjectType.Server)
			{
				this._securityToken = securityToken;
			}
			model = StaticDataUIModel.GetModel(project);
		}
	}
	public class ReadProjectInformationCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Maps each record's Project to the record, so lookup by project does not have to scan
		/// InnerList.
		/// </summary>
		private Hashtable _items = new Hashtable();
		public ReadProjectInformationCollection() : base() { }

		public ProjectInformation this[int index]
		{
			get { return (ProjectInformation)InnerList[index]; }
		}
		public ProjectInformation this[Project value]
		{
			// Returns null for an unknown project instead of throwing.
			get { return _items.ContainsKey(value) ? (ProjectInformation)_items[value] : null; }
		}
		public void Add(ProjectInformation value)
		{
			InnerList.Add(value);
			// The record's Project must be non-null and not already present, because Hashtable.Add
			// throws on a null or duplicate key.
			_items.Add(value.Project, value);
		}
		public void Remove(ProjectInformation value)
		{
			InnerList.Remove(value);
			_items.Remove(value.Project);
		}
		public void RemoveAt(int index)
		{
			ProjectInformation prjInfo = (ProjectInformation)InnerList[index];
			// Goes through Remove so the list and the hashtable stay in step.
			this.Remove(prjInfo);
		}
	}
}
