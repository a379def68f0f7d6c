/*
 * Builds a batch of named commands as one XML document, posts it to a back-end URL in a single
 * HTTP request, and keeps the parsed XML reply. Each public command method appends one Command
 * element, with its Argument children, to a shared CommandList root, so callers can queue any
 * number of commands and then call SendCommands once. The security token is an attribute on that
 * root, not on each command. The root is never cleared, so commands queued before a send stay in
 * it and are posted again by any later send.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;

namespace Zenleza.OC.Shared.CommandService
{
    public class OcCommandManager
    {
        /// <summary>
        /// Root CommandList element, with every queued command as a child, e.g. &lt;CommandList
        /// SecurityToken="t"&gt;&lt;Command Name="DeleteProject"&gt;&lt;Argument
        /// Name="ProjectID"&gt;7&lt;/Argument&gt;&lt;/Command&gt;&lt;/CommandList&gt;.
        /// </summary>
        private readonly XElement _commands;
        private string _securityToken;

        public OcCommandManager(string ocServerTransport, string ocServer, int ocServerPort, string ocServerResource, string securityToken)
            : this(string.Format("{0}{1}{2}:{3}{4}{5}",
                ocServerTransport,
                Uri.SchemeDelimiter,
                ocServer,
                ocServerPort,
                ocServerResource.StartsWith("/") ? "" : "/",
                ocServerResource),
                securityToken)
        {
            if (ocServerTransport == null)
                throw new ArgumentNullException("ocServerTransport");
            if (ocServer == null)
                throw new ArgumentNullException("ocServer");
            if (ocServerResource == null)
                throw new ArgumentNullException("ocServerResource");
            if (securityToken == null)
                throw new ArgumentNullException("securityToken");
        }

        /// <summary>
        /// Refuses a null or empty URL, but only a null token; an empty token is accepted.
        /// </summary>
        public OcCommandManager(string url, string securityToken)
        {
            if (string.IsNullOrEmpty(url))
                throw new ArgumentNullException("url");
            if (securityToken == null)
                throw new ArgumentNullException("securityToken");

            // The root must exist before the token is assigned, because the SecurityToken setter
            // writes an attribute onto it.
            this._commands = new XElement("CommandList");
            this.SecurityToken = securityToken;
            this.Url = url;
        }

        public XElement SentXML
        {
            get { return this._commands; }
        }

        /// <summary>
        /// Holds the last parsed reply; it stays null until a send with at least one queued command
        /// completes.
        /// </summary>
        public XElement RecivedXML { get; private set; }

        public string Url { get; private set; }

        public string SecurityToken
        {
            get { return this._securityToken; }
            // Also rewrites the root's SecurityToken attribute, so a change applies to every
            // command in the next send, including those already queued; assigning null removes the
            // attribute.
            set
            {
                this._securityToken = value;
                this._commands.SetAttributeValue("SecurityToken", value);
            }
        }

        /// <summary>
        /// Each command method below only queues its command; nothing is sent until SendCommands is
        /// called.
        /// </summary>
        public void DeleteProject(string projectID)
        {
            XElement command = CreateCommand("DeleteProject");
            CreateArgument(command, "ProjectID", projectID);
        }

        public void AttachUserToProject(string projectID)
        {
            XElement command = CreateCommand("AttachUserToProject");
            CreateArgument(command, "ProjectID", projectID);
        }

        public void ResumeProject(string projectID)
        {
            XElement command = CreateCommand("ResumeProject");
            CreateArgument(command, "ProjectID", projectID);
        }

        public void ResumeFromClone(string projectID)
        {
            XElement command = CreateCommand("ResumeFromClone");
            CreateArgument(command, "ProjectID", projectID);
        }

        public void GetNextActivity(string projectID)
        {
            XElement command = CreateCommand("GetNextActivity");
            CreateArgument(command, "ProjectID", projectID);
        }

        public void GetFollowingActivity(string projectID, string activityID)
        {
            XElement command = CreateCommand("GetFollowingActivity");
            CreateArgument(command, "ProjectID", projectID);
            CreateArgument(command, "ActivityID", activityID);
        }

        public void GetFollowingInterviewPage(string projectID, string activityID, string pageNo)
        {
            XElement command = CreateCommand("GetFollowingInterviewPage");
            CreateArgument(command, "ProjectID", projectID);
            CreateArgument(command, "ActivityID", activityID);
            CreateArgument(command, "PageNo", pageNo);
        }

        /// <summary>
        /// Queued under the command name OneStepBack, with the activity and page passed as
        /// currentItemID and currentSubItemID.
        /// </summary>
        public void GetOneStepBack(string projectID, string activityID, string pageNo)
        {
            XElement command = CreateCommand("OneStepBack");
            CreateArgument(command, "currentItemID", activityID);
            CreateArgument(command, "currentSubItemID", pageNo);
            CreateArgument(command, "ProjectID", projectID);
        }

        public void GetItemDetails(string item, string itemID, string projectID)
        {
            XElement command = CreateCommand("GetItemDetails");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "ProjectID", projectID);
        }

        public void GetInterviewInfo(string item, string itemID, string projectID)
        {
            XElement command = CreateCommand("GetInterviewInfo");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "ProjectID", projectID);
        }

        /// <summary>
        /// Timeout is written with the invariant culture, so the number's text does not depend on
        /// the machine's locale.
        /// </summary>
        public void GenerateToken(int timeOut)
        {
            XElement command = CreateCommand("GenerateToken");
            CreateArgument(command, "Timeout", timeOut.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Queues GenerateToken with no Timeout argument at all.
        /// </summary>
        public void GenerateToken()
        {
            CreateCommand("GenerateToken");
        }

        public void GetInterviewPage(string item, string itemID, string projectID)
        {
            XElement command = CreateCommand("GetInterviewPage");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "ProjectID", projectID);
        }

        /// <summary>
        /// Uses the same command name as the three-argument overload; the extra PageNo argument is
        /// the only difference in the queued XML.
        /// </summary>
        public void GetInterviewPage(string item, string itemID, string projectID, string pageNo)
        {
            XElement command = CreateCommand("GetInterviewPage");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "PageNo", pageNo);
            CreateArgument(command, "ProjectID", projectID);
        }

        public void CloseAction(string actionID, string projectID)
        {
            XElement command = CreateCommand("CloseAction");
            CreateArgument(command, "ActionID", actionID);
            CreateArgument(command, "ProjectID", projectID);
        }

        public void GetParentID(string item, string itemID, string projectID)
        {
            XElement command = CreateCommand("GetParentID");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "ProjectID", projectID);
        }

        /// <summary>
        /// Both overloads queue a command named Script; the second one adds an Event argument.
        /// </summary>
        public void ExecuteScript(string item, string itemID, string projectID)
        {
            XElement command = CreateCommand("Script");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "ProjectID", projectID);
        }

        public void ExecuteScript(string item, string itemID, string eventName, string projectID)
        {
            XElement command = CreateCommand("Script");
            CreateArgument(command, "Item", item);
            CreateArgument(command, "ItemID", itemID);
            CreateArgument(command, "Event", eventName);
            CreateArgument(command, "ProjectID", projectID);
        }

        /// <summary>
        /// Queues GetProjectList2. The ProjectTypes argument is left out when projectTypes is null,
        /// but an empty string is still sent.
        /// </summary>
        public void GetProjectList(string logonType, string projectTypes)
        {
            XElement command = CreateCommand("GetProjectList2");
            CreateArgument(command, "LogonType", logonType);
            if (projectTypes != null)
            {
                CreateArgument(command, "ProjectTypes", projectTypes);
            }
        }

        public void SetVariable(string variableType, string userId, string variableName, string variableValue)
        {
            XElement command = CreateCommand("SetVariable");
            CreateArgument(command, "VariableType", variableType);
            CreateArgument(command, "ID", userId);
            CreateArgument(command, "Variable", variableName);
            CreateArgument(command, "Value", variableValue);
        }

        /// <summary>
        /// UserID carries the security token held at queuing time; changing the token later updates
        /// the root attribute but not this argument.
        /// </summary>
        public void AddUserToRole(string projectID, string roleName)
        {
            XElement command = CreateCommand("AddUserToRole");
            CreateArgument(command, "UserID", this._securityToken);
            CreateArgument(command, "ProjectID", projectID);
            CreateArgument(command, "RoleName", roleName);
        }

        /// <summary>
        /// PrefillProjectID is added only for positive IDs, so 0 or a negative value queues
        /// StartProject with Source alone.
        /// </summary>
        public void StartProject(string source, int prefillSourceProjectID)
        {
            XElement command = CreateCommand("StartProject");
            CreateArgument(command, "Source", source);
            if (prefillSourceProjectID > 0)
            {
                CreateArgument(command, "PrefillProjectID", prefillSourceProjectID.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void GetProjectVariable(string projectID, string variableName)
        {
            XElement command = CreateCommand("GetProjectVariable");
            CreateArgument(command, "ProjectID", projectID);
            CreateArgument(command, "PVName", variableName);
        }

        /// <summary>
        /// Unlike the other project commands, this one passes the project under the argument name
        /// ID.
        /// </summary>
        public void GetProjectVariables(string projectID)
        {
            XElement command = CreateCommand("GetProjectVariables");
            CreateArgument(command, "ID", projectID);
        }

        public void GetActivityIdFromPath(string projectID, string path)
        {
            XElement command = CreateCommand("GetActivityIdFromPath");
            CreateArgument(command, "ProjectID", projectID);
            CreateArgument(command, "Path", path);
        }

        /// <summary>
        /// Posts the whole root and parses the reply into RecivedXML. When nothing is queued, no
        /// request is made and the previous reply (or null) is returned. Failures while opening or
        /// writing the request stream are wrapped in ApplicationException; failures from
        /// GetResponse or from parsing the reply propagate unchanged.
        /// </summary>
        public XElement SendCommands()
        {
            if (this._commands.HasElements)
            {
                // Send the commands
                WebRequest request = WebRequest.Create(this.Url);
                request.Method = "POST";
                try
                {
                    using (Stream newStream = request.GetRequestStream())
                    {
                        using (XmlWriter writer = XmlWriter.Create(newStream))
                        {
                            if (writer != null)
                            {
                                this._commands.Save(writer);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Could not talk to BackEnd", e);
                }

                // Recieving response
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (Stream respons = response.GetResponseStream())
                {
                    using (XmlReader reader = XmlReader.Create(respons))
                    {
                        RecivedXML = XElement.Load(reader);
                    }
                }

            }
            return RecivedXML;
        }

        private XElement CreateCommand(string name)
        {
            // Commands are appended in call order, which is also their order in the posted XML.
            XElement command = new XElement("Command", new XAttribute("Name", name));
            this._commands.Add(command);
            return command;
        }

        /// <summary>
        /// The value becomes the element's text; a null value adds no content, leaving an empty
        /// Argument element with only its Name.
        /// </summary>
        private static void CreateArgument(XContainer command, string name, string val)
        {
            command.Add(new XElement("Argument", new XAttribute("Name", name), val));
        }
    }
}
