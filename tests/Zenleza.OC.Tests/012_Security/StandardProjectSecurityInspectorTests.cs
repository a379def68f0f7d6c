/*
 * Tests StandardProjectSecurityInspector over a fake project tree. The project's children are
 * phases, the phases hold nested items, and every node has its own access control list of role
 * entries. The constructor builds three roles: the user belongs to two of them and not to the
 * third. The Item helper registers each new node in its parent's child list, so the project and
 * its items report children that are built later. The tests check seeing (Read), starting (Write),
 * how Deny is handled across roles and levels, and which activities are listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Tests.Security
{
    public class StandardProjectSecurityInspectorTests
    {
        private readonly IOCUser _user = Fake.Of<IOCUser>("get_ID", 7L, "get_LoginID", "alice");
        private readonly IProjectRole _clerk;
        private readonly IProjectRole _auditor;
        private readonly IProjectRole _outsider;
        private readonly IProject _project;
        /// <summary>
        /// xUnit makes a new instance for each test, so these lists start empty each time.
        /// </summary>
        private readonly List<IItemBase> _phases = new List<IItemBase>();
        /// <summary>
        /// Holds the child list of every item made by Item, keyed by that item; a parent must be
        /// made before its children.
        /// </summary>
        private readonly Dictionary<IItemBase, List<IItemBase>> _childLists = new Dictionary<IItemBase, List<IItemBase>>();
        private readonly StandardProjectSecurityInspector _inspector;

        public StandardProjectSecurityInspectorTests()
        {
            _clerk = Role("Clerk", true);
            _auditor = Role("Auditor", true);
            _outsider = Role("Outsider", false);
            var roles = new NamedEntityCollection(new[] { _clerk, _auditor, _outsider });
            _project = Fake.Of<IProject>("get_Name", "P", "get_Roles", roles, "get_Acl", Acl(),
                "get_Children", (Func<object[], object>)(a => new NamedEntityCollection(_phases)));
            _inspector = new StandardProjectSecurityInspector(_user);
        }

        [Fact]
        public void ReadLetsTheUserSeeAndWriteLetsTheUserStart()
        {
            var phase = Item(_project, Acl());
            var readOnly = Item(phase, Acl(Entry(_clerk, PermissionType.Read, AccessType.Allow)));
            var readWrite = Item(phase, Acl(Entry(_clerk, PermissionType.Read, AccessType.Allow), Entry(_clerk, PermissionType.Write, AccessType.Allow)));
            var none = Item(phase, Acl());
            var othersOnly = Item(phase, Acl(Entry(_outsider, PermissionType.Read, AccessType.Allow)));

            Assert.True(_inspector.CanSeeItem(readOnly));
            // Read alone lets the user see the item but not start it; starting needs Write.
            Assert.False(_inspector.CanStartItem(readOnly));
            Assert.True(_inspector.CanSeeItem(readWrite));
            Assert.True(_inspector.CanStartItem(readWrite));
            // An empty ACL under a phase whose ACL is also empty grants nothing.
            Assert.False(_inspector.CanSeeItem(none));
            Assert.False(_inspector.CanSeeItem(othersOnly));
            // CanRoleSeeItem asks about the role itself: Outsider is granted by its entry even
            // though the user is not a member.
            Assert.True(_inspector.CanRoleSeeItem(_outsider, othersOnly));
            // The project's own ACL is empty, so the user cannot see the project.
            Assert.False(_inspector.CanSeeProject(_project));
        }

        [Fact]
        public void DenyOfAnyRoleWinsAndParentEntriesComeBeforeOwnOnes()
        {
            // Trace for child. The Read entries are the phase's Deny and then the child's Allow,
            // and the Deny decides, so the child is hidden. The Write entries are the phase's
            // Allow and then the child's Deny, and the Allow decides, so it can be started.
            var denyingPhase = Item(_project, Acl(Entry(_clerk, PermissionType.Read, AccessType.Deny), Entry(_clerk, PermissionType.Write, AccessType.Allow)));
            var child = Item(denyingPhase, Acl(Entry(_clerk, PermissionType.Read, AccessType.Allow), Entry(_clerk, PermissionType.Write, AccessType.Deny)));
            var phase = Item(_project, Acl());
            // Same level, two roles the user holds: the Auditor Deny outweighs the Clerk Allow for
            // the user, but the Clerk role on its own is still allowed.
            var disputed = Item(phase, Acl(Entry(_clerk, PermissionType.Read, AccessType.Allow), Entry(_auditor, PermissionType.Read, AccessType.Deny)));

            Assert.False(_inspector.CanSeeItem(child));
            Assert.True(_inspector.CanStartItem(child));
            Assert.False(_inspector.CanSeeItem(disputed));
            Assert.True(_inspector.CanRoleSeeItem(_clerk, disputed));
        }

        [Fact]
        public void VisibleActivitiesAreTheOpenOnesTheUserMaySee()
        {
            var read = Acl(Entry(_clerk, PermissionType.Read, AccessType.Allow));
            // Read granted on the phase covers the set and the activity below it, whose own ACLs
            // are empty.
            var phase = Item(_project, read);
            var set = Item(phase, Acl());
            var visible = Item(set, Acl());
            // Closed items are left out even when the user may see them; Item defaults to
            // StStarted.
            var closed = Item(set, Acl(), ItemBaseStatus.StClosed);
            var hiddenPhase = Item(_project, Acl());
            // This activity allows Read itself, but its phase grants the user nothing, and the
            // expected result leaves it out.
            Item(Item(hiddenPhase, Acl()), read);

            IEnumerable<IItemBase> result = _inspector.GetVisibleActivityActivities(_project);

            // Only the third level counts as activities: the phase and the set are not in the
            // result.
            Assert.Equal(new[] { visible }, result.ToArray());
        }

        private IItemBase Item(IItemBase parent, IAcl acl, int status = ItemBaseStatus.StStarted)
        {
            var children = new List<IItemBase>();
            // Every item reports the project as its owner and is active; status alone decides
            // whether it is open or closed.
            var item = Fake.Of<IItemBase>("get_Parent", parent, "get_Owner", _project, "get_Acl", acl,
                "get_Active", true, "get_Status", status,
                "get_Children", (Func<object[], object>)(a => new NamedEntityCollection(children)));
            // Top-level items become children of the project, and the others join their parent's
            // list, which must already exist.
            if (parent == _project)
            {
                _phases.Add(item);
            }
            else
            {
                _childLists[parent].Add(item);
            }
            // The item is registered before it is returned, so later calls can hang children under
            // it.
            _childLists[item] = children;
            return item;
        }

        private static IProjectRole Role(string name, bool userIsMember)
        {
            // Membership gives the same answer for every argument: the user is in Clerk and
            // Auditor and never in Outsider.
            return Fake.Of<IProjectRole>("get_Name", name, "IsUserInRole", (Func<object[], object>)(a => userIsMember));
        }

        private static IAclEntry Entry(IProjectRole role, PermissionType permission, AccessType type)
        {
            return Fake.Of<IAclEntry>("get_Role", role, "get_Permission", permission, "get_Type", type);
        }

        private static IAcl Acl(params IAclEntry[] entries)
        {
            // Entries keep their argument order, and each must also be an IEntity to be added.
            var collection = new EntityCollection();
            foreach (IAclEntry entry in entries)
            {
                collection.Add((IEntity)entry);
            }
            return Fake.Of<IAcl>("get_Entries", collection);
        }
    }
}
