/*
 * Turns a project's tree of transactions, groups and activities into one project-schedule XML
 * document and saves it to ExportFileName. BuildProject walks the tree once. It gives every node a
 * running UID and a dotted outline number, and collects each group's activities into a dictionary
 * keyed by activity id so predecessor ids can become UIDs. Group and transaction summary tasks are
 * sized by the largest level figure below them, and the root task by the overall largest. Every
 * date is a day offset from the moment of export, seven days per level step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter {
    public class ProjectExportBuilder : BaseExporter {
        private const string WorkingTimeFrom = "08:00:00";
        private const string WorkingTimeTo = "17:00:00";
        private const string InvitationText = "Send invitation to ";
        /// <summary>
        /// Days per level step: an activity at Level 2 starts on day 14 and finishes on day (2+1)*7
        /// = 21 at 17:00, counted from now.
        /// </summary>
        private const int PeriodNo = 7;
        private static readonly XNamespace Ns = "http://schemas.microsoft.com/project";

        /// <summary>
        /// The typed foreach loops cast every project child to Transaction and every transaction
        /// child to WorkflowGroup, throwing InvalidCastException for any other node type.
        /// </summary>
        public void BuildProject(IProject iproject) {
            // countNo is the running UID and rises once per transaction, group and activity in
            // preorder, so a transaction whose one group holds two activities takes UIDs 1 to 4;
            // empty groups and transactions still use up a number.
            var countNo = 0;
            var totalLevelFigur = 0;

            var xElementProject = InitialiseProject();
            var xElementTasks = new XElement(Ns + "Tasks");
            var xElementAssignments = new XElement(Ns + "Assignments");

            // Outline counters advance only when a task is written, so empty transactions and
            // groups leave gaps in UIDs but not in outline numbers.
            var outlineTransactionLevel = 1;
            foreach (Transaction transaction in iproject.Children) {
                countNo++;
                var countNoTransaction = countNo;
                // Keeps the largest group figure, and that figure sizes the transaction's
                // summary task.
                var levelFigureTransaction = 0;
                var outlineGroupLevel = 1;
                foreach (WorkflowGroup group in transaction.Children) {
                    // A new dictionary per group, so predecessor lookups can resolve only
                    // activities of the same group.
                    var dictionary = new Dictionary<string, ProjectRequireInfo>();
                    countNo++;
                    var countNoGroup = countNo;
                    var outlineChildrenLevel = 1;
                    foreach (IWorkflowItem activity in group.Children) {
                        countNo++;
                        var outlineNo = CreateOutLineLevel(outlineTransactionLevel, outlineGroupLevel, outlineChildrenLevel);
                        AddActivityForProjectRequireInfo(countNo, dictionary, activity, outlineNo);
                        outlineChildrenLevel++;
                    }
                    // find the total level figure for each group
                    var levelFigureGroup = GetLevelFigure(dictionary);
                    levelFigureTransaction = Math.Max(levelFigureTransaction, levelFigureGroup);

                    // An empty group writes nothing and does not advance outlineGroupLevel, though
                    // its figure has already gone into levelFigureTransaction.
                    if (group.Children.Count != 0) {
                        var elementGroupInfo = CreateSubLevelBasicInfo(countNoGroup, group.Text,
                                                                       CreateOutLineLevel(outlineTransactionLevel, outlineGroupLevel, null),
                                                                       group.Children.Count == 0 ? -1 : levelFigureGroup, 2);
                        // The group summary task goes in before its activities, with summary flag
                        // 1 and 40 hours per level figure.
                        xElementTasks.Add(CreateXElementTask(null, elementGroupInfo, 1, levelFigureGroup));
                        CreateElementGroupChart(dictionary, xElementTasks, xElementAssignments);

                        // totalLevelFigur sizes the root task and the project finish; it is raised
                        // only after a non-empty group.
                        totalLevelFigur = levelFigureTransaction > totalLevelFigur ? levelFigureTransaction : totalLevelFigur;
                        outlineGroupLevel++;
                    }
                }
                // only get effect when the transaction has children
                if (transaction.Children.Count > 0) {
                    // The transaction summary is appended after all its groups and activities,
                    // using the UID taken before them.
                    var elementTransactionInfo = CreateSubLevelBasicInfo(countNoTransaction, transaction.Text,
                                                                         CreateOutLineLevel(outlineTransactionLevel, null, null),
                                                                         levelFigureTransaction, 1);
                    xElementTasks.Add(CreateXElementTask(null, elementTransactionInfo, 1, levelFigureTransaction));
                    outlineTransactionLevel++;
                }
            }

            // Root task: UID 0, outline "0", depth 0, appended last; a largest figure of 3 gives
            // level 4, duration "PT160H0M0S", start on day 0 and finish on day (4+1)*7 = 35.
            var projectInfo = CreateSubLevelBasicInfo(0, null, "0", totalLevelFigur + 1, 0); //project root info
            xElementTasks.Add(CreateXElementTask(null, projectInfo, 0, totalLevelFigur + 1));
            xElementProject.Add(new XElement(Ns + "StartDate", GetStringDateTime(0, WorkingTimeFrom)));
            xElementProject.Add(new XElement(Ns + "FinishDate", GetStringDateTime(totalLevelFigur * PeriodNo, WorkingTimeTo)));
            xElementProject.Add(xElementTasks);
            xElementProject.Add(CreateResources(iproject.GetRoles()));
            xElementProject.Add(xElementAssignments);
            xElementProject.Save(ExportFileName);
        }

        /// <summary>
        /// Writes each activity as a non-summary 40-hour task, then an assignment whose UID and
        /// TaskUID both equal the activity's UID; only activities get assignments.
        /// </summary>
        private static void CreateElementGroupChart(IDictionary<string, ProjectRequireInfo> dictionary, XContainer tasks, XContainer assignments) {
            foreach (KeyValuePair<string, ProjectRequireInfo> pair in dictionary) {
                tasks.Add(CreateXElementTask(dictionary, pair.Value, 0, 1));
                assignments.Add(CreateXElementAssignment(pair.Value.Uid, pair.Value.Level));
            }
        }

        private static ProjectRequireInfo CreateSubLevelBasicInfo(int uId, string name, string outlineNo, int level, int outlineLevel) {
            return new ProjectRequireInfo {
                                                          Uid = uId,
                                                          Text = name,
                                                          Level = level,
                                                          OutlineLevel = outlineLevel,
                                                          OutlineNo = outlineNo,
                                                          UniqueId = Guid.NewGuid()
                                                      };
        }

        /// <summary>
        /// The entry gets depth 3 and is stored under the activity's Id, so a second activity with
        /// the same Id in one group makes Dictionary.Add throw ArgumentException; Level stays at
        /// its default 0 here.
        /// </summary>
        private static void AddActivityForProjectRequireInfo(int uId, IDictionary<string, ProjectRequireInfo> dictionary, IWorkflowItem item, string outlineNo) {
            // activity
            var id = item.Id;
            var name = item.Text;
            // Invitation tasks are named after the invitee role, e.g. "Send invitation to "
            // followed by the role's text; without a role they keep their own text.
            if (item is CommitInvitationActivity && ((CommitInvitationActivity)item).EmailInvitationActivity.InviteeRole != null) {
                var commitInvitationActivity = (CommitInvitationActivity)item;
                name = InvitationText + commitInvitationActivity.EmailInvitationActivity.InviteeRole.Text;
            }
            var preDecessors = new List<string>();
            // Only ids are kept and are mapped to UIDs after the whole group is collected, so an
            // activity may name a predecessor listed later in the same group.
            foreach (IPredecessor iRedecessor in item.Predecessors) {
                preDecessors.Add(iRedecessor.Predecessor.Id);
            }
            var activityInfo = new ProjectRequireInfo {
                                                          UniqueId = Guid.NewGuid(),
                                                          Uid = uId,
                                                          Predecessor = preDecessors,
                                                          Text = name,
                                                          OutlineLevel = 3,
                                                          OutlineNo = outlineNo
                                                      };
            dictionary.Add(id, activityInfo);
        }

        private XElement InitialiseProject() {
            // The project name is the last path segment of the export file name, split on
            // backslashes and slashes.
            var names = ExportFileName.Split(new char[] { '\\', '/' });
            var xElementProject = new XElement(Ns + "Project");
            // Split returns at least one element, so "exports/plan.xml" gives "plan.xml" and a
            // bare name stays as it is.
            xElementProject.Add(new XElement(Ns + "Name", names[names.Length - 1]));
            xElementProject.Add(new XElement(Ns + "Author", Author));
            xElementProject.Add(new XElement(Ns + "CreationDate", ConvertDateFormat(DateTime.Now)));
            return xElementProject;
        }

        /// <summary>
        /// Writes eight daily slices from day Level*7, so for Level 1 they start on days 7 through
        /// 14; the first seven run from 08:00 to 08:00 the next day and the last ends at 17:00 on
        /// its own day.
        /// </summary>
        private static XElement CreateXElementAssignment(int uId, int levelFromRoot) {
            const int assignmentNo = 8;
            var xElementAssignment = new XElement(Ns + "Assignment");
            xElementAssignment.Add(new XElement(Ns + "UID", uId));
            xElementAssignment.Add(new XElement(Ns + "TaskUID", uId));
            for (var i = 0; i < assignmentNo; i++) {
                var timephasedData = new XElement(Ns + "TimephasedData");
                timephasedData.Add(new XElement(Ns + "Type", 1));
                timephasedData.Add(new XElement(Ns + "UID", uId));
                timephasedData.Add(new XElement(Ns + "Start", GetStringDateTime(levelFromRoot * PeriodNo + i, WorkingTimeFrom)));
                if (i != (assignmentNo - 1)) {
                    timephasedData.Add(new XElement(Ns + "Finish", GetStringDateTime(levelFromRoot * PeriodNo + i + 1, WorkingTimeFrom)));
                } else {
                    timephasedData.Add(new XElement(Ns + "Finish", GetStringDateTime(levelFromRoot * PeriodNo + i, WorkingTimeTo)));
                }
                timephasedData.Add(new XElement(Ns + "Unit", 2));
                timephasedData.Add(new XElement(Ns + "Value", CalculateWorkingHour(7, 59, 60)));
                xElementAssignment.Add(timephasedData);
            }
            return xElementAssignment;
        }

        /// <summary>
        /// summaryandRollUp fills both Summary and Rollup, and durationPeriod multiplies 40 hours,
        /// so 2 gives "PT80H0M0S"; dictionary is read only for entries with predecessors, which
        /// only activities have, so summary calls pass null.
        /// </summary>
        private static XElement CreateXElementTask(IDictionary<string, ProjectRequireInfo> dictionary, ProjectRequireInfo element,
                                                   int summaryandRollUp, int durationPeriod) {
            var xElementTask = new XElement(Ns + "Task");
            var levelFromRoot = element.Level;
            xElementTask.Add(new XElement(Ns + "UID", element.Uid));
            xElementTask.Add(new XElement(Ns + "ID", element.Uid));
            xElementTask.Add(new XElement(Ns + "Name", element.Text));
            xElementTask.Add(new XElement(Ns + "OutlineNumber", element.OutlineNo));
            xElementTask.Add(new XElement(Ns + "OutlineLevel", element.OutlineLevel));
            // Only activities (depth 3) start at Level*7 days; other tasks start on day 0.
            xElementTask.Add(new XElement(Ns + "Start", GetStringDateTime(element.OutlineLevel == 3 ? levelFromRoot * PeriodNo : 0, WorkingTimeFrom)));
            xElementTask.Add(new XElement(Ns + "Finish", GetStringDateTime((levelFromRoot + 1) * PeriodNo, WorkingTimeTo)));
            xElementTask.Add(new XElement(Ns + "Duration", CalculateWorkingHour(40 * durationPeriod, 0, 0)));
            xElementTask.Add(new XElement(Ns + "Summary", summaryandRollUp));
            xElementTask.Add(new XElement(Ns + "FixedCostAccrual", 3));
            xElementTask.Add(new XElement(Ns + "Rollup", summaryandRollUp));

            if (element.Predecessor != null && element.Predecessor.Count > 0) {
                foreach (var pId in element.Predecessor) {
                    var preLink = new XElement(Ns + "PredecessorLink");
                    // Throws KeyNotFoundException if a predecessor id is not an activity of this
                    // group.
                    var uId = dictionary[pId].Uid;
                    preLink.Add(new XElement(Ns + "PredecessorUID", uId));
                    preLink.Add(new XElement(Ns + "Type", 1));
                    xElementTask.Add(preLink);
                }
            }
            return xElementTask;
        }

        /// <summary>
        /// Resource 0 has no name; roles follow, numbered from 1 in the order GetRoles yields them.
        /// </summary>
        private static XElement CreateResources(IEnumerable<IRole> roles) {
            var xElementResources = new XElement(Ns + "Resources");
            xElementResources.Add(AddResourceElement(0, null));
            var id = 1;
            foreach (IRole role in roles) {
                xElementResources.Add(AddResourceElement(id, role.Text));
                id++;
            }
            return xElementResources;
        }

        private static XElement AddResourceElement(int resourceID, string resourceName) {
            var resource = new XElement(Ns + "Resource");
            resource.Add(new XElement(Ns + "UID", resourceID));
            resource.Add(new XElement(Ns + "ID", resourceID));
            if (!string.IsNullOrEmpty(resourceName)) {
                resource.Add(new XElement(Ns + "Name", resourceName));
            }
            return resource;
        }

        private static string CalculateWorkingHour(int hour, int minute, int second) {
            var sbTime = new StringBuilder();
            sbTime.Append("PT");
            sbTime.Append(hour);
            sbTime.Append("H");
            sbTime.Append(minute);
            sbTime.Append("M");
            sbTime.Append(second);
            sbTime.Append("S");
            return sbTime.ToString();
        }

        /// <summary>
        /// (2, 3, 4) gives "2.3.4", (2, 3, null) gives "2.3" and (2, null, null) gives "2".
        /// </summary>
        private static string CreateOutLineLevel(int transOutLine, int? groupOutLine, int? childrenOutline) {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(transOutLine);
            if (groupOutLine != null) {
                stringBuilder.Append(".");
                stringBuilder.Append(groupOutLine.Value);
            }
            if (childrenOutline != null) {
                stringBuilder.Append(".");
                stringBuilder.Append(childrenOutline.Value);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Keeps the first 11 characters, "yyyy-MM-ddT", of the round-trip "o" form of now plus
        /// dateUnit days and appends the clock time; dateUnit 7 with WorkingTimeFrom gives the
        /// local date a week ahead and "T08:00:00".
        /// </summary>
        private static string GetStringDateTime(int dateUnit, string time) {
            var stringbuilder = new StringBuilder();
            var date = DateTime.Now.AddDays(dateUnit);
            stringbuilder.Append(date.ToString("o").Remove(11));
            stringbuilder.Append(time);
            return stringbuilder.ToString();
        }

        /// <summary>
        /// Keeps the first 19 characters of the UTC round-trip form, "yyyy-MM-ddTHH:mm:ss",
        /// dropping the fraction and the Z.
        /// </summary>
        private static string ConvertDateFormat(DateTime dateTime) {
            return dateTime.ToUniversalTime().ToString("o").Remove(19);
        }
    }
}
