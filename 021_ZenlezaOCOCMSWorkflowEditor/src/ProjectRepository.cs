namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using System;
	using System.Collections;
	using System.Configuration;
	using System.Data;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Web.Services.Protocols;
	using System.Windows.Forms;
	using System.Xml;

	using Zenleza.OC.AdminServiceWrapper;
	using Zenleza.OC.Core;
	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Common.Configuration;
	using Zenleza.OC.Design.Common.Controls;
	using Zenleza.OC.Design.Common.Exceptions;
	using Zenleza.OC.Design.Interview.Business.Configuration;
	using Zenleza.OC.OCMS.Localization;
	using Zenleza.OC.OCMS.Plugins;
	using Zenleza.OC.OCMS.WorkflowEditor.Commands;
	using Zenleza.OC.OCMS.WorkflowEditor.Util;
	using Zenleza.OC.Shared;
	using Configuration = Zenleza.OC.Design.Interview.Business.Configuration.Configuration;
	using ResourceDescriptor = Zenleza.OC.AdminServiceWrapper.ResourceDescriptor;

	/// <summary>
	/// This singleton class handles project selection and persistence
	/// </summary>
	public class ProjectRepository
	{
		private const string ProjectTypesFile = "ProjectTypes.xml";
		private const string ProjectTypesPrefix = "Zenleza.OC.OCMS.WorkflowEditor.";
		private const string ProjectResourceTypeKey = "ProjectResourceTypeName";
		
		//This assures that the name starts with a letter or underscore followed only by word characters
		private const string EntityNameRegEx = @"^[a-zA-Z_]\w*$";
		private const string PurposeRegEx = @"^[a-zA-Z_](\w|\.)*$";

		private const string ResourceDialogConfigSectionName = "ResourceDialogs";

		private readonly ReadProjectInformationCollection _projects = new ReadProjectInformationCollection();
		private string _fileName;
		private string _serverName;
		private Credentials _credentials;

		/// <summary>
		/// The singleton instance of the class.
		/// </summary>
		public static readonly ProjectRepository Instance = new ProjectRepository();
		private static int _cntProjects;
		private static int _cntInterview;
		private static int _cntPurpose;

		private ResourceDescriptor[] _projectTypes;

		private ProjectRepository()
		{}

		/// <summary>
		/// Gets the data validation expression for Named entities.
		/// </summary>
		/// <returns>A string representing the entity name regular expression.</returns>
		public string GetNamedEntityValidNameExpression()
		{
			return EntityNameRegEx;
		}

		/// <summary>
		/// Gets the Purpose validation expression.
		/// </summary>
		/// <returns>A string representing the Purpose regular expression.</returns>
		public static string GetPurposeValidNameExpression()
		{
			return PurposeRegEx;
		}

		/// <summary>
		/// Opened projects may lack the owner role. The match ignores case so an existing "owner"
		/// role is not duplicated under a differently cased name.
		/// </summary>
		private static void AddOwnerRoleIfMissing(Project prj)
		{
			if (prj == null) return;
			string ownerName = ResourceFacade.Instance.GetString("name_owner_role");
			string ownerNameLower = ownerName.ToLower();
			foreach (ProjectRole r in prj.Roles)
			{
				if (r.Name.ToLower() == ownerNameLower)
				{
					return;
				}
			}
			AddRoleCommand rc = new AddRoleCommand(prj, ownerName);
			rc.Execute();
		}

		/// <summary>
		/// Gets a name for a new item that is not yet used among the children of the parent.
		/// </summary>
		/// <param name="baseName">The base name of the item.</param>
		/// <param name="parent">The parent holding the children.</param>
		/// <returns>The new item name.</returns>
		private static string GetNewItemName(string baseName, IItemBase parent)
		{
			// Starting at Children.Count + 1 guesses the next free number. The loop only runs when
			// that name is taken, e.g. with three children where "NewPhase4" exists it tries 5,
			// then 6.
			int index = parent.Children.Count + 1;
			string text = baseName + " " + index;
			// Uniqueness is checked on the space-free form because that is what callers store as
			// Name, while the spaced text is returned for display.
			string name = text.Replace(" ", "");
			while (parent.Children.ContainsKey(name))
			{
				index++;
				text = baseName + " " + index;
				name = text.Replace(" ", "");
			}
			return text;
		}

		#region Project repository utilities

		/// <summary>
		/// A SoapException from the load is read as "no such project" and returns false, so the
		/// overwrite prompt is skipped. Login and network failures are still turned into friendly
		/// exceptions.
		/// </summary>
		private static bool ProjectExistsOnServer(string name, string server, Credentials credentials)
		{
			try
			{
				Configuration cfg = Configuration.GetConfiguration();
				int portSSL = cfg.ServerResources.OcLoginService.Port;
				int portASMX = cfg.ServerResources.OcTransferService.Port;
				WebServiceReader reader = new WebServiceReader();

				// Two logins are made here: the reader logs in on the SSL login port, and GetLogin
				// authenticates against the transfer port. A nonzero error code from GetLogin
				// aborts before loading.
				reader.Login(server + ":" + portSSL, credentials.ToWebServiceCredentials());
				
				int errCode;
				GetLogin(out errCode, credentials.UserName,
					credentials.Password, server + ":" + portASMX, credentials.UseWindowsAuthentication);
				
				if (errCode != 0)
				{
					throw new OnlineConsultantLoginException(errCode);
				}
				Project prj = reader.Load(name);

				return (prj != null);
			}
			catch (OnlineConsultantLoginException ce)
			{
				throw OcmsFriendlyExceptionFactory.CreateException(ce);
			}
			catch (UriFormatException fe)
			{
				throw OcmsFriendlyExceptionFactory.CreateException(fe);
			}
			catch (WebException we)
			{
				throw OcmsFriendlyExceptionFactory.CreateException(we);
			}		
			catch (SoapException)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the project loaded from server.
		/// </summary>
		/// <param name="name">The name of the project.</param>
		/// <param name="server">The server of the project -address is the server:port</param>
		/// <param name="credentials">The credentials to use for checking for project security access.</param>
		/// <returns>The loaded project.</returns>
		/// <exception cref="Zenleza.OC.Design.Common.Exceptions.ProjectNotFoundException">When this exception is thrown, the project with the specified name is not found on the server.</exception>
		public Project GetProject(string name, string server, Credentials credentials)
		{
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			Project res;
			try
			{
				Configuration cfg = Configuration.GetConfiguration();
				int portSSL = cfg.ServerResources.OcLoginService.Port;
				int portASMX = cfg.ServerResources.OcTransferService.Port;
				WebServiceReader reader = new WebServiceReader();

				// The project load goes through the reader's session on the login port. The token
				// from GetLogin on the transfer port is only kept in the ProjectInformation for
				// later list requests.
				reader.Login(server + ":" + portSSL, credentials.ToWebServiceCredentials());

				int errCode;
				string securityToken = GetLogin(out errCode, credentials.UserName,
					credentials.Password, server + ":" + portASMX,
					credentials.UseWindowsAuthentication);

				if (errCode != 0)
				{
					throw new OnlineConsultantLoginException(errCode);
				}
				res = reader.Load(name);

				if (res == null)
				{
					throw new ProjectNotFoundException(name);
				}

				// The project is only registered after a successful load, so a failed open leaves
				// no entry in the repository.
				_projects.Add(new ProjectInformation(
					ProjectInformation.ProjectType.Server, server, res, credentials, securityToken));
				SettingsFacade.Instance.AddProject(name);

				// The owner role is added after registration, so it goes through the same command
				// path as edits made to a managed project.
				AddOwnerRoleIfMissing(res);
			}
			catch (UriFormatException fe)
			{
				throw OcmsFriendlyExceptionFactory.CreateException(fe);
			}
			catch (WebException we)
			{
				throw OcmsFriendlyExceptionFactory.CreateException(we);
			}
			catch (SoapException se)
			{
				throw OcmsFriendlyExceptionFactory.CreateException(se);
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			return res;
		}
		
		/// <summary>
		/// Gets the project loaded from file.
		/// </summary>
		/// <param name="fileName">The name and full path of the file.</param>
		/// <returns>The loaded project.</returns>
		/// <exception cref="Zenleza.OC.Design.Common.Exceptions.ProjectNotFoundException">When this exception is thrown, the project with the specified name is not found on the server.</exception>
		public Project GetProject(string fileName)
		{

			ProjectFile file = new ProjectFile(fileName);
			Project res = file.Project;
			_projects.Add(new ProjectInformation(ProjectInformation.ProjectType.File, fileName, res, null, null));
			SettingsFacade.Instance.AddFile(fileName);
			AddOwnerRoleIfMissing(res);
			return res;
		}
		/// <summary>
		/// Gets new project.
		/// </summary>
		/// <returns>A newly created project.</returns>
		public Project GetNewProject()
		{
			Project res = new Project();
			res.InitNew();
			// The counter is static and never reset, so new projects keep numbering up across the
			// session, e.g. "New Workflow 1", then "New Workflow 2", even after the first is
			// closed.
			_cntProjects++;
			res.Text = ResourceFacade.Instance.GetString("name_new_workflow") + " " + _cntProjects;
			res.Name = res.Text.Replace(" ", "");

			#region Generate a new role for the new project

			string roleName = ResourceFacade.Instance.GetString("name_owner_role");
			AddRoleCommand addRoleCommand = new AddRoleCommand(res, roleName);
			addRoleCommand.Execute();

			#endregion

			// New projects get an empty location. The type New forces the save-as dialog on their
			// first save.
			_projects.Add(new ProjectInformation(ProjectInformation.ProjectType.New, "", res, null, null));
			res.PublicProject = true;

			return res;
		}
		/// <summary>
		/// Saves the project prompting user for new location if necessary.
		/// </summary>
		/// <param name="prj">The project to save.</param>
		public void SaveProject(Project prj)
		{
			SaveProject(prj, false);
		}

		private void SaveProject(Project prj, bool saveAs)
		{
			SaveProject(prj, saveAs, null, null);
		}

		/// <summary>
		/// Saves the project prompting user for new location if necessary.
		/// </summary>
		/// <param name="prj">The project to save.</param>
		/// <param name="saveAs">A flag indicating whether it should be saved or saved as.</param>
		/// <param name="servername">The formerly server to save to.</param>
		/// <param name="credentials">The formerly credentials used to save to the server.</param>
		public void SaveProject(Project prj, bool saveAs, string servername, Credentials credentials)
		{
			ProjectInformation pi = _projects[prj];

			// When saveAs is true, pi may be null here. The later branches then check pi before
			// changing it, so no location is recorded.
			if (pi == null && !saveAs)
			{
				//this shouldn't happen
				WorkflowEditor.HostApp.ShowPlugInError(ResourceFacade.Instance.GetMessage("err_prj_cannot_save_not_opened_correct"), 
					ResourceFacade.Instance.GetMessage("err_title_saving_prj"), null);
				return;
			}

			// If pi is null and saveAs is false, the method has already returned above, so pi.Type
			// is only read on a non-null entry.
			if (saveAs ||
				pi.Type == ProjectInformation.ProjectType.New)
			{
				IConfigurationService configurationService = 
                    OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService)) as IConfigurationService;
				
				using (SaveResourceDialog dlg = new SaveResourceDialog(
							   configurationService.GetConfigurationSection(ResourceDialogConfigSectionName, false)))
				{
					dlg.Title = ResourceFacade.Instance.GetString("title_save_workflow");
					
					dlg.RecentServersList = SettingsFacade.Instance.GetServerList();

					if (credentials != null)
					{
						dlg.UserName = credentials.UserName;
						dlg.Password = credentials.Password;
						dlg.Domain = credentials.Domain;
						dlg.UseWindowsAuthentication = credentials.UseWindowsAuthentication;
						dlg.UseCurrentWindowsUser = credentials.UseCurrentWindowsUser;
					}
					dlg.ServerName = servername;
					dlg.SuggestSaveName = prj.Name;
					dlg.ResourceLocationType = WorkflowEditor._openFile ? ResourceLocationType.File : ResourceLocationType.Server;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						// Sort orders are renumbered from the current child positions before every
						// save path, so the stored order matches the tree as displayed.
						EnforceSortOrderConsistency(prj);
						// The name chosen in the dialog is applied even if the file dialog that
						// follows is cancelled.
						prj.Name = dlg.SuggestSaveName;
						if (dlg.ResourceLocationType == ResourceLocationType.File)
						{
							using (SaveFileDialog sdlg = new SaveFileDialog())
							{
								sdlg.Title = ResourceFacade.Instance.GetString("title_specify_file_save");
								sdlg.Filter = "Xml file (*.xml)|*.xml";
								sdlg.FileName = prj.Text;
								if (sdlg.ShowDialog() == DialogResult.OK)
								{
									// The file is written only when pi exists, since the location
									// and type are kept on it for later plain saves.
									if (pi != null)
									{
										pi.Location = sdlg.FileName;
										pi.Type = ProjectInformation.ProjectType.File;
										SaveProjectToFile(prj, sdlg.FileName);
									}
								}
							}
							WorkflowEditor._openFile = true;
						}
						else if (dlg.ResourceLocationType == ResourceLocationType.Server && pi != null)
						{
							int errCode;
							// A failed login throws before pi changes, so the project keeps its
							// previous location and type.
							string securityToken = GetLogin(out errCode, dlg.UserName, dlg.Password, dlg.ServerName, dlg.UseWindowsAuthentication);
							if (errCode != 0)
							{
								throw new LoginException(errCode);
							}
							pi.SecurityToken = securityToken;
							pi.Type = ProjectInformation.ProjectType.Server;
							pi.Location = dlg.ServerName;
							pi.Credentials = new Credentials(dlg.UserName, dlg.Password, dlg.Domain, dlg.UseWindowsAuthentication, dlg.UseCurrentWindowsUser);
							// promptForOverwrite is true here because a save-as to a server may
							// hit an existing project. Plain saves pass false.
							SaveProjectToServer(prj, dlg.ServerName, pi.Credentials, true);
							SettingsFacade.Instance.AddServer(dlg.ServerName);
							WorkflowEditor._password = dlg.Password;
							WorkflowEditor._userName = dlg.UserName;
							WorkflowEditor._openFile = false;
							WorkflowEditor._useDelegationForRequests = dlg.UseWindowsAuthentication;
						}
						SettingsFacade.Instance.SaveSettings();
					}
				}
			}
			else
			{
				if (pi.Type == ProjectInformation.ProjectType.File)
				{
					//SaveFile
					EnforceSortOrderConsistency(prj);
					SaveProjectToFile(prj, pi.Location);
				} else if (pi.Type == ProjectInformation.ProjectType.Server)
				{
					//SaveServerFile
					EnforceSortOrderConsistency(prj);
					SaveProjectToServer(prj, pi.Location, pi.Credentials, false);
				}
			}
		}

		/// <summary>
		/// The hierarchy is assumed to be Phase, then ActivitySet, then Activity. In a release
		/// build a child of another type gives a null reference when its SortOrder is set.
		/// </summary>
		private static void EnforceSortOrderConsistency(IProject project)
		{
			for (int i = 0; i < project.Children.Count; i++)
			{
				IItemBase child = (IItemBase)project.Children[i];
				Phase p = child as Phase;
				Debug.Assert(p != null);
				p.SortOrder = i;
				for (int j = 0; j < p.Children.Count; j++)
				{
					IItemBase jchild = (IItemBase)p.Children[j];
					ActivitySet ass = jchild as ActivitySet;
					Debug.Assert(ass != null);
					ass.SortOrder = j;
					for (int k = 0; k < ass.Children.Count; k++)
					{
						IItemBase kchild = (IItemBase)ass.Children[k];
						Activity act = kchild as Activity;
						Debug.Assert(act != null);
						act.SortOrder = k;
					}
				}
			}
		}

		/// <summary>
		/// Gets the project information for the specified project. 
		/// </summary>
		/// <param name="prj">The project for which to return information for.</param>
		/// <returns>The project information instance or null, if the project is not currently managed.</returns>
		public ProjectInformation GetProjectInformation(Project prj)
		{
			if( prj != null )
				return _projects[prj];

			return null;
		}

		private void SaveProjectToFile(Project prj, string fileName)
		{
			ProjectFile prjFile = new ProjectFile(prj);
			prjFile.Save(fileName);
			// The path is kept in a field so AddToRecentList can read it. This call must come
			// before AddToRecentList.
			_fileName = fileName;
			AddToRecentList(prj, true);
		}
		/// <summary>
		/// Saves the project to the server, possibly prompting for overwrite.
		/// </summary>
		/// <param name="prj">The project.</param>
		/// <param name="server">The server address.</param>
		/// <param name="credentials">The credentials to use for this connection.</param>
		/// <param name="promptForOverwrite">If true, checks for existence of a project with the same name and 
		/// prompts the user before overwriting.</param>
		public void SaveProjectToServer(Project prj, string server, Credentials credentials, bool promptForOverwrite)
		{
			// If the user answers No, nothing is written and the recent list is left unchanged.
			if( promptForOverwrite )
			{
				if( ProjectExistsOnServer(prj.Name, server, credentials) )
				{
					//prompt to overwrite
					if( MessageBox.Show(
						string.Format(CultureInfo.CurrentCulture,ResourceFacade.Instance.GetString("project_overwrite_dialog"), prj.Name),
						ResourceFacade.Instance.GetString("project_overwrite_header"),
						MessageBoxButtons.YesNo)
						==DialogResult.No )
						return;
				}
			}

			WebServiceWriter writer = new WebServiceWriter();
			writer.Login(server, credentials.ToWebServiceCredentials());

			writer.Save(prj);

			// _credentials and _serverName must be set before AddToRecentList, which builds the
			// server entry from them.
			_credentials = credentials;
			_serverName = server;
			AddToRecentList(prj, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddToRecentList(INamedEntity project, bool isfile)
		{
			// File entries are named by path. Server entries are named by project name and server
			// and carry the credentials for reopening.
			RecentInfoItem ri = isfile ? new RecentInfoItem()
			{Id = Guid.NewGuid(), Name = _fileName, TimeofSave = DateTime.Now, Location = _fileName, FriendlyName = _fileName + " - File"} : new RecentInfoItem()
			{Id = Guid.NewGuid(), Name = project.Name, TimeofSave = DateTime.Now, Credentials = _credentials, ServerName = _serverName, FriendlyName = project.Name + " - " + _serverName};
			WorkflowEditor.HostApp.AddResourceToList(ri);
			if (isfile)
			{
				SettingsFacade.Instance.AddFile(_fileName);
			}
			else
			{
				SettingsFacade.Instance.AddProject(project.Name);
			}
		}

		#endregion Project repository utilities


		/// <summary>
		/// Gets the projectinformation for the project.
		/// </summary>
		/// <param name="prj">The project to find information about.</param>
		/// <returns>The project information</returns>
		public ProjectInformation GetProjectInfo(Project prj)
		{
			ProjectInformation pi = _projects[prj];
			if( pi == null ) return null;
			return pi;
		}

		/// <summary>
		/// Gets the new purpose.
		/// </summary>
		/// <param name="owner">The owner project.</param>
		/// <returns>The new purpose.</returns>
		public Purpose GetNewPurpose(Project owner)
		{
			Purpose purpose = new Purpose();
			_cntPurpose++;
			purpose.Text = ResourceFacade.Instance.GetString("name_new_purpose") + " " + _cntPurpose;
			purpose.Name = purpose.Text.Replace(" ", "");
			return purpose;
		}

		/// <summary>
		/// Gets the new phase.
		/// </summary>
		/// <param name="owner">The owner project.</param>
		/// <param name="parent">The parent.</param>
		/// <returns>The new phase.</returns>
		public static Phase GetNewPhase(Project owner, ItemBase parent)
		{
			Phase phase = new Phase();
			string baseName = ResourceFacade.Instance.GetString("name_new_phase");
			phase.Text = GetNewItemName(baseName, owner);
			phase.Name = phase.Text.Replace(" ", "");
			return phase;
		}
		
		/// <summary>
		/// Gets the new actset.
		/// </summary>
		/// <param name="owner">The owner project.</param>
		/// <param name="parent">The parent.</param>
		/// <returns>The new actset.</returns>
		public static ActivitySet GetNewActivitySet(Project owner, Phase parent)
		{
			ActivitySet activityset = new ActivitySet(null);
			string baseName = ResourceFacade.Instance.GetString("name_new_act_set");
			activityset.Text = GetNewItemName(baseName, parent);
			activityset.Name = activityset.Text.Replace(" ", "");
			return activityset;
		}
		
		/// <summary>
		/// Gets the new activity.
		/// </summary>
		/// <param name="owner">The owner project.</param>
		/// <param name="parent">The parent.</param>
		/// <returns>The new activity.</returns>
		public static Activity GetNewActivity(Project owner, ActivitySet parent)
		{
			Activity activity = new Activity(null);
			string baseName = ResourceFacade.Instance.GetString("name_new_acivity");
			activity.Text = GetNewItemName(baseName, parent);
			activity.Name = activity.Text.Replace(" ", "");
			return activity;
		}

		/// <summary>
		/// Gets the new action.
		/// </summary>
		/// <param name="owner">The owner project.</param>
		/// <param name="parent">The parent.</param>
		/// <returns>The new action.</returns>
		public Core.Action GetNewAction(Project owner, Activity parent)
		{
			Core.Action action = new Core.Action(null);
			string baseName = ResourceFacade.Instance.GetString("name_new_action");
			action.Text = GetNewItemName(baseName, parent);
			action.Name = action.Text.Replace(" ", "");
			return action;
		}
		
		/// <summary>
		/// Gets the name for a new interview, based on an internal static counter.
		/// </summary>
		/// <returns>The name of the new interview.</returns>
		public string GetNewInterviewName()
		{
			_cntInterview++;
			return ResourceFacade.Instance.GetString("name_new_interview") + " " + _cntInterview;
		}

		/// <summary>
		/// Gets a project list from the specified server.
		/// </summary>
		/// <param name="server">The server to list the projects from.</param>
		/// <param name="useDelegationForRequests">The user credentials for the connection.</param>
		/// <param name="securityToken">The security token for the session.</param>
		/// <returns>An array of the found resources</returns>
		public static ResourceDescriptor[] GetProjectList(string server, Credentials useDelegationForRequests, string securityToken)
		{
			return GetProjectList( server, useDelegationForRequests, securityToken, null);
		}

		/// <summary>
		/// Gets a project list from the specified server.
		/// </summary>
		/// <param name="server">The server to list the projects from.</param>
		/// <param name="credentials">The user credentials for the connection.</param>
		/// <param name="securityToken">The security token for the session.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>An array of the found resources</returns>
		public static ResourceDescriptor[] GetProjectList(string server, Credentials credentials, string securityToken, string searchString)
		{
			TransferService reader = new TransferService(server);
			reader.WebServiceCredentials = credentials.ToWebServiceCredentials();
			string projectTypeName=ConfigurationManager.AppSettings[ProjectResourceTypeKey];

			return reader.GetResourceList(securityToken, projectTypeName, searchString);
		}

		/// <summary>
		/// Gets the project type list.
		/// </summary>
		/// <param name="server">The server name.</param>
		/// <param name="securityToken">The security token.</param>
		/// <param name="credentials">The credentials.</param>
		/// <returns>The project type list.</returns>
		public ResourceDescriptor[] GetProjectTypeList(string server, string securityToken, Credentials credentials)
		{
			// A server configuration, when present, is returned without being cached. The local
			// file or embedded resource is read at most once and cached in _projectTypes.
			DataSet ds;			
			try
			{
				// Without a token the server is not asked, and the local project types are used.
				if( securityToken != null )
				{
					IConfigurationService cfgService =
						OcmsFrameworkFacade.Instance.GetService(typeof (IConfigurationService)) as IConfigurationService;
					if( cfgService != null )
					{
						XmlNode node = cfgService.GetConfigurationFromServer(server,"ProjectTypes", credentials);
						if (node!=null)
						{
							XmlNodeReader r = new XmlNodeReader(node);

							//cfg parse
							ds = new DataSet();
							ds.ReadXml(r);
							return CreateProjectTypes(ds);
						}
					}
				}
			}
			catch (OcmsFriendlyException ocmsEx)
			{
				ocmsEx.Show(WorkflowEditor.HostApp.GetMainForm(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			if( _projectTypes == null )
			{
				// A ProjectTypes.xml next to the assembly takes precedence over the copy embedded
				// in the assembly.
				string projectTypesFile = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), ProjectTypesFile);
			
				ds = new DataSet();
				
				//read from disk file if exists
				if( File.Exists(projectTypesFile) )
				{
					//disk file
					ds.ReadXml(projectTypesFile);
				}
				else
				{
					Stream s = GetType().Assembly.GetManifestResourceStream(ProjectTypesPrefix+ProjectTypesFile);
					System.Diagnostics.Debug.Assert(s!=null);
					ds.ReadXml(s);
				}
				_projectTypes = CreateProjectTypes(ds);
			}
			return _projectTypes;
		}

		private static ResourceDescriptor[] CreateProjectTypes(DataSet ds)
		{
			ArrayList	list = new ArrayList();

			// A list with no types, such as <ProjectTypes/>, is read into no table at all.
			if (ds.Tables.Count < 1)
				return new ResourceDescriptor[]{};

			// Only the first column of the first table is used. Each non-null value serves as the
			// name, text and type of a descriptor.
			foreach (DataRow r in ds.Tables[0].Rows)
			{
				if (!Convert.IsDBNull(r[0]))
				{
					string val = (string)r[0];
				    list.Add( new ResourceDescriptor(val, val, val ) );
				}
			}

			if (list.Count > 0)
			{
			    return ((ResourceDescriptor[]) list.ToArray(typeof(ResourceDescriptor)));
			}

			// An empty array is returned instead of null when no usable rows exist.
			return new ResourceDescriptor[]{};
		}

		/// <summary>
		/// Gets the constant list name.
		/// </summary>
		/// <returns>The constant list name.</returns>
		public string[] GetProjectListVariableNameList()
		{
			return new string[]{string.Empty, "menuLabel"};
		}

		private static string GetLogin(out int errCode, string userName, string password,
			string server, bool useDelegationForRequests)
		{
			SecurityService ss = new SecurityService(server);
			ss.UseDelegationForRequests = useDelegationForRequests;
			int ec;
			// The token may still be returned when ec is nonzero, so callers must check errCode
			// before using it.
			string token = ss.Login(userName, password, out ec);
			errCode = ec;
			return token;
		}
	}
}
