/*
 * Builds a small designer-style project in memory with CreateProject and checks that it comes back
 * intact through XmlProjectWriter and XmlProjectReader. It also uses the same project for other
 * behaviours: action URLs read from project variables, role membership events passed on through
 * the execution context's event manager, purpose-rule lookup under the Turkish culture, binary
 * serialization of custom properties, and leaving out the Acl element for items without one. The
 * interview runtime tests' host also calls CreateProject and expects its shape of one phase, one
 * set, then Register before Review. Each test builds its own project.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Xml;
using Xunit;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Core.CustomProperties;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Eventing;
using Zenleza.OC.Tests.Security;

namespace Zenleza.OC.Tests.Core
{
    public class XmlProjectRoundTripTests
    {
        /// <summary>
        /// A designer-style project: one phase, one activity set, two activities (the second
        /// after the first), an action, a role with an ACL entry and two purposes.
        /// </summary>
        internal static Project CreateProject(IOcExecutionContext context)
        {
            // The context may be null. The round-trip tests pass null, and the event test passes a
            // fake whose Events getter returns that test's own EventManager.
            var project = new Project(context);
            // InitNew runs on each new object before any property is set. The same order is kept
            // below for the role, the purposes, the ACL and its entry.
            project.InitNew();
            project.Name = "Hiring";

            var role = new ProjectRole();
            role.InitNew(project);
            role.Name = "Clerk";

            // Urgent is only initialised, while Archive is also added. After the round trip the
            // test therefore expects Archive to be active and Urgent inactive. The Turkish-culture
            // test names Archive for the same reason.
            var urgent = new Purpose();
            urgent.InitNew(project);
            urgent.Name = "Urgent";
            var archive = new Purpose();
            archive.InitNew(project);
            archive.Name = "Archive";
            archive.Add();

            // CreateChildItem picks the child's kind from its parent: the round trip finds a Phase
            // under the project, an ActivitySet under the phase and an Action under an activity.
            // That is why each result is cast.
            var phase = (ItemBase)project.CreateChildItem();
            phase.Name = "Intake";
            var set = (ItemBase)phase.CreateChildItem();
            set.Name = "Forms";
            var first = (ItemBase)set.CreateChildItem();
            first.Name = "Register";
            var second = (ItemBase)set.CreateChildItem();
            second.Name = "Review";
            var action = (Action)first.CreateChildItem();
            action.Name = "Sign";
            action.UrlClosesAction = true;

            // InitNew(second, first) makes Register a predecessor of Review. The round trip reads
            // it back through Review's Predecessors.
            new PredecessorRef().InitNew(second, first);
            // Links Urgent to Review only. The round trip expects Review's single PurposeRef to
            // point at the same Urgent instance that the reader puts into ProjectPurposes.
            new PurposeRef().InitNew(urgent, second);

            // Only Review gets an ACL, and the project and the other items are left without one.
            // ItemWithoutAcl_IsWrittenWithoutAclElement depends on this.
            var acl = new Acl();
            acl.InitNew(project);
            second.Acl = acl;
            var entry = new AclEntry();
            entry.InitNew(acl);
            // The entry refers to the role object itself. After reading, the test expects the
            // entry's Role to be the very role in project.Roles, not a copy.
            entry.Role = role;
            entry.Permission = PermissionType.Write;
            entry.Type = AccessType.Allow;
            return project;
        }

        [Fact]
        public void WrittenProject_ReadsBackWithItsStructure()
        {
            // Fresh writer and reader instances are used, so only the XmlDocument carries the
            // project from one to the other.
            XmlDocument document = new XmlProjectWriter().Save(CreateProject(null));

            Project project = new XmlProjectReader().Load(document);

            Assert.Equal("Hiring", project.Name);
            // Single throws unless exactly one phase comes back, so a lost or duplicated phase
            // fails here.
            var phase = (ItemBase)project.Children.Single();
            Assert.IsType<Phase>(phase);
            var set = (ItemBase)phase.Children.Single();
            Assert.IsType<ActivitySet>(set);
            Assert.Equal(new[] { "Register", "Review" }, set.Children.Select(c => c.Name).ToArray());
            var first = (ItemBase)set.Children.First();
            var second = (ItemBase)set.Children.Last();
            var action = Assert.IsType<Action>(first.Children.Single());
            Assert.Equal("Sign", action.Name);
            Assert.True(action.UrlClosesAction);

            // Assert.Same checks that the reader resolves the predecessor to the Register instance
            // it placed under the set, not to a second object with the same name.
            Assert.Same(first, ((IPredecessorRef)second.Predecessors.Cast<object>().Single()).Predecessor);

            Assert.Equal("Clerk", project.Roles.Single().Name);
            AclEntry entry = second.Acl.Entries.Cast<AclEntry>().Single();
            Assert.Same(project.Roles.Single(), entry.Role);
            Assert.Equal(PermissionType.Write, entry.Permission);
            Assert.Equal(AccessType.Allow, entry.Type);

            // ToDictionary throws on a repeated name, so two purposes read back under one name
            // would fail even before the count is checked.
            var purposes = project.ProjectPurposes.Cast<Purpose>().ToDictionary(p => p.Name);
            Assert.Equal(2, purposes.Count);
            Assert.False(purposes["Urgent"].Active);
            Assert.True(purposes["Archive"].Active);
            Assert.Same(purposes["Urgent"], second.Purposes.Cast<PurposeRef>().Single().Purpose);
        }

        [Fact]
        public void ActionUrl_NamingAnUnsetVariable_ReadsAsNull()
        {
            Project project = CreateProject(null);
            var set = (ItemBase)((ItemBase)project.Children.Single()).Children.Single();
            var action = (Action)((ItemBase)set.Children.First()).Children.Single();
            // A URL starting with @ is read as the name of a project variable. While ReturnUrl is
            // unset, the getter gives null instead of the literal text.
            action.Url = "@ReturnUrl";

            Assert.Null(action.Url);
            // Setting the variable later changes what Url returns without touching the action
            // again, so the variable is looked up when Url is read.
            project.Variables["ReturnUrl"] = "http://127.0.0.1/done";
            Assert.Equal("http://127.0.0.1/done", action.Url);
        }

        [Fact]
        public void NewProject_ForwardsRoleMembershipEvents()
        {
            // The fake context's Events getter returns this manager, so the project's roles raise
            // their membership events into these two listeners.
            var events = new EventManager();
            var fired = new List<string>();
            events[EventNames.OnAddUserToRole].AddListener((sender, e) => fired.Add("added"));
            events[EventNames.OnRemoveUserFromRole].AddListener((sender, e) => fired.Add("removed"));
            Project project = CreateProject(Fake.Of<IOcExecutionContext>("get_Events", events));
            var role = (ProjectRole)project.Roles.Single();
            // The fake user only answers its ID getter, with 7.
            var user = Fake.Of<IOCUser>("get_ID", 7L);

            role.AddUserToRole(user);
            role.RemoveUserFromRole(user);

            // The order is part of the check: the add event must arrive before the remove event.
            Assert.Equal(new[] { "added", "removed" }, fired);
        }

        [Fact]
        public void PurposeRule_FindsItsPurposesUnderATurkishCulture()
        {
            Project project = CreateProject(null);
            var set = (ItemBase)((ItemBase)project.Children.Single()).Children.Single();
            var review = (ItemBase)set.Children.Last();
            // The rule names Archive, the one purpose CreateProject adds. So CheckPurposes is
            // expected to leave Review active.
            review.PurposeRule = "Archive";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under tr-TR, culture-sensitive upper-casing turns i into a dotted capital İ. The
            // test therefore passes only if turning the rule into ARCHIVE does not depend on the
            // thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                // The rule is upper-cased to "ARCHIVE" before the purpose is looked up.
                review.CheckPurposes();
            }
            finally
            {
                // Restored in finally so the thread's culture goes back even if CheckPurposes
                // throws, and later tests on this thread do not run under tr-TR.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.True(review.Active);
        }

        [Fact]
        public void ProjectCustomProperties_ReadBackFromBinarySerialization()
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, new ProjectCustomProperties { MenuLabel = "Start" });
                // The stream is rewound after writing; without this, Deserialize would start
                // reading at the end of the data.
                stream.Position = 0;

                Assert.Equal("Start", ((ProjectCustomProperties)formatter.Deserialize(stream)).MenuLabel);
            }
        }

        [Fact]
        public void ItemWithoutAcl_IsWrittenWithoutAclElement()
        {
            Project project = CreateProject(null);

            XmlDocument document = new XmlProjectWriter().Save(project);

            // The project has no Acl, so no Acl element is expected directly under the Project
            // root.
            Assert.Null(document.SelectSingleNode("/Project/Acl"));
            // The XPath finds the Child element whose Name attribute holds Review and expects an
            // Acl with an Entry under it. It depends on the writer's element names Child,
            // Attributes, Attribute, Acl and Entry.
            Assert.NotNull(document.SelectSingleNode("//Child[Attributes/Attribute[@Name='Name']='Review']/Acl/Entry"));
        }
    }
}
