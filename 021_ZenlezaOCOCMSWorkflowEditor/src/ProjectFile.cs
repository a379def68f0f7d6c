/*
 * Converts a Project to and from an XML wrapper document. Saving loads a skeleton document from an
 * embedded resource and stores the project's own XML in the ProjectData element as UTF-8 bytes in
 * Base64. It then appends a Proxy element for each interview proxy that has a linked activity,
 * keyed by that activity's name path. Loading reverses this: it decodes and reloads the project
 * data, then resolves each proxy key back to an activity in the rebuilt project and registers the
 * proxy there. A document with no ProjectData element is handed to the older file-based reader
 * instead.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
	public sealed class ProjectFile
	{
		/// <summary>
		/// The leading "//" makes the XPath search the whole document; Load uses a match to tell
		/// the wrapper format from the old one.
		/// </summary>
		const string PROJECT_DATA_ELEMENT = "//ProjectData";
		const string INTERVIEW_PROXIES_ELEMENT = "InterviewProxies";
		const string PROXY_ELEMENT = "Proxy";
		const string PROXY_ELEMENT_KEY_ATTRIBUTE = "key";

		/// <summary>
		/// GetProjectDoc relies on this resource holding a ProjectData placeholder and at least one
		/// InterviewProxies element.
		/// </summary>
		const string EMBEDDED_FILE = "Zenleza.OC.OCMS.WorkflowEditor.ProjectFileDoc.xml";

		private Project project;
		public ProjectFile(Project project)
		{
			this.project = project;
		}
		public ProjectFile(string fileName)
		{
			project = Load(fileName);
		}
		public ProjectFile(Stream projectDataStream)
		{
			project = Load(projectDataStream);
		}
		public Project Project
		{
			get { return project; }
		}
		public void Save(string fileName)
		{
			ProjectFile.Save(project, fileName);
		}
		public void Save(Stream outStream)
		{
			ProjectFile.Save(project, outStream);
		}
		public Project Clone()
		{
			return ProjectFile.Clone(project);
		}
		public static void Save(Project project, string fileName)
		{
			XmlDocument doc = GetProjectDoc(project);
			doc.Save(fileName);
		}
		public static void Save(Project project, Stream outStream)
		{
			XmlDocument doc = GetProjectDoc(project);
			doc.Save(outStream);
		}
		/// <summary>
		/// Save leaves the stream positioned at its end; Load(Stream) rewinds it to 0, so the same
		/// stream can be read back.
		/// </summary>
		public static Project Clone(Project project)
		{
			using(MemoryStream stm = new MemoryStream())
			{
				Save(project, stm);
				return Load(stm);
			}
		}
		/// <summary>
		/// Only FormatException, such as bad Base64 in the project or proxy text, is rethrown as an
		/// ApplicationException with the localized invalid-file message.
		/// </summary>
		public static Project Load(string fileName)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(fileName);
				return Load(doc);
			}
			catch(System.FormatException xfe)
			{
				throwInvalidDocumentException(xfe);
			}
			// throwInvalidDocumentException always throws, so this return is reached by no path.
			return null;
		}
		public static Project Load(Stream dataStream)
		{
			// The stream must be seekable, because it is rewound before parsing.
			dataStream.Position = 0;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(dataStream);
			return Load(doc);
		}
		private static Project Load(XmlDocument doc)
		{
			XmlNode projectDataNode = doc.SelectSingleNode(PROJECT_DATA_ELEMENT);
			if (projectDataNode == null)
			{
				// try to read old applet project
				string tempFile = Path.GetTempFileName();
				doc.Save(tempFile);
				return openOldFormat(tempFile);
			}

			// The decoded data goes back through Load(Stream), so it is read by the old-format
			// reader unless it holds its own ProjectData element.
			Project project = createProject(projectDataNode);
			XmlElement interviewProxiesElement = doc.SelectSingleNode("//" + INTERVIEW_PROXIES_ELEMENT) as XmlElement;
			// Proxies are attached only after the project exists, because their keys are resolved
			// against its item tree.
			createProxies(interviewProxiesElement, project);
			return project;
		}

		private static XmlDocument GetProjectDoc(Project project)
		{
			IInterviewProxy[] proxies = ProxyList.Instance.GetProxies(project);
			string projData = getProjectBase64Data(project);
			// Create Document skeleton
			Stream stm = typeof(ProjectFile).Assembly.GetManifestResourceStream(EMBEDDED_FILE);
			XmlDocument doc = new XmlDocument();
			doc.Load(stm);
			// Replace the place holder with the project data
			XmlNode projectDataNode = doc.SelectSingleNode(PROJECT_DATA_ELEMENT);
			// Replaces the skeleton's placeholder text with the encoded project.
			projectDataNode.InnerText = projData;

			XmlElement interviewProxiesElement = doc.GetElementsByTagName(INTERVIEW_PROXIES_ELEMENT)[0] as XmlElement;
			foreach(IInterviewProxy proxy in proxies)
			{
				Activity linkedActivity = ProxyList.Instance[proxy];
				// A proxy with no linked activity has no key to store, so it is not written.
				if (linkedActivity != null)
				{
					string path = createKey(linkedActivity);
					XmlElement element = doc.CreateElement(PROXY_ELEMENT);
					XmlAttribute attribute = doc.CreateAttribute(PROXY_ELEMENT_KEY_ATTRIBUTE);
					attribute.Value = path;
					element.Attributes.Append(attribute);
					element.InnerText = getProxyData(proxy);

					interviewProxiesElement.AppendChild(element);
				}
			}
			return doc;
		}
		private static string getProjectBase64Data(Project prj)
		{
			XmlProjectWriter writer = new XmlProjectWriter();
			XmlDocument doc = writer.Save((IProject)prj);
			byte[] projectData = Encoding.UTF8.GetBytes(doc.OuterXml);
			return Convert.ToBase64String(projectData);
		}
		/// <summary>
		/// Walks from the activity up through its parents collecting names, then writes them root
		/// first, each followed by a backslash; for example, A1 under Flow under P gives
		/// "P\Flow\A1\".
		/// </summary>
		private static string createKey(Activity activity)
		{
			StringBuilder s = new StringBuilder();
			ArrayList al = new ArrayList();
			for (ItemBase item = activity; item != null; item = (ItemBase)item.Parent)
			{
				al.Add(item.Name);
			}
			for (int i = al.Count - 1; i >= 0; i--)
			{
				s.Append((al[i] as string) + "\\");
			}
			return s.ToString();
		}
		private static string getProxyData(IInterviewProxy proxy)
		{
			return Convert.ToBase64String(InterviewProxyFactory.Instance.ToByteArray(proxy));
		}
		private static Project createProject(XmlNode projectDataNode)
		{
			byte[] projectData = Convert.FromBase64String(projectDataNode.InnerText);
			using(MemoryStream mem = new MemoryStream(projectData))
			{
				return Load(mem);
			}
		}
		/// <summary>
		/// A proxy whose key matches no activity is dropped; the others are stored in the shared
		/// ProxyList under their project and activity.
		/// </summary>
		private static void createProxies(XmlElement interviewProxiesElement, Project project)
		{
			XmlNodeList proxyElements = interviewProxiesElement.GetElementsByTagName(PROXY_ELEMENT);
			foreach (XmlElement element in proxyElements)
			{
				XmlAttribute keyAttr = element.Attributes[PROXY_ELEMENT_KEY_ATTRIBUTE];
				Activity activity = findActivity(keyAttr.Value, project);
				if (activity != null)
				{
					IInterviewProxy proxy = deserializeProxy(element);
					ProxyList.Instance[project, activity] = proxy;
				}
			}
		}
		private static void throwInvalidDocumentException(Exception innerException)
		{
			if (innerException == null)
			{
				throw new ApplicationException(ResourceFacade.Instance.GetMessage("err_invalid_file"));
			}
			else
			{
				throw new ApplicationException(ResourceFacade.Instance.GetMessage("err_invalid_file"), innerException);
			}
		}
		private static Project openOldFormat(string file)
		{
			FileProjectReader reader = new FileProjectReader();
			return reader.Load(file);
		}

		private static IInterviewProxy deserializeProxy(XmlElement proxyElement)
		{
			return InterviewProxyFactory.Instance.FromByteArray(Convert.FromBase64String(proxyElement.InnerText));
		}
		/// <summary>
		/// Strips one trailing backslash and splits on backslashes; the first segment, the root
		/// name, is skipped and lookup starts at the project's children. For example, "P\Flow\A1\"
		/// looks up Flow and then A1 under it. The result is null when there are fewer than two
		/// segments, when the project is null or has no children, when a segment is missing, or
		/// when the final item is not an Activity.
		/// </summary>
		private static Activity findActivity(string path, Project project)
		{
			string myPath = path;
			if (myPath.EndsWith("\\"))
			{
				myPath = myPath.Substring(0, myPath.Length - 1);
			}
			string[] ary = myPath.Split(char.Parse("\\"));
			if (ary.Length < 2 || project == null || project.Children.Count < 1)
			{
				return null;
			}
			ItemBase cur = project.Children[ary[1]] as ItemBase;
			for(int i = 2; i < ary.Length; i++)
			{
				string name = ary[i];
				if (cur == null)
				{
					return null;
				}
				cur = cur.Children[name] as ItemBase;
			}
			if (cur is Activity)
			{
				return cur as Activity;
			}
			return null;
		}
	}
}
