/*
 * Deletes the second activity of the shared sample project and checks that the item is marked
 * deleted and that its links are gone on both sides: the first activity has no successor left, and
 * the Urgent purpose lists no items.
 */
using System.Linq;
using Xunit;
using Zenleza.OC.Core;

namespace Zenleza.OC.Tests.Core
{
    public class ItemDeleteTests
    {
        [Fact]
        public void DeletedItem_DropsItsPredecessorAndPurposeLinks()
        {
            Project project = XmlProjectRoundTripTests.CreateProject(null);
            var set = (ItemBase)((ItemBase)project.Children.Single()).Children.Single();
            var first = (ItemBase)set.Children.First();
            var second = (ItemBase)set.Children.Last();

            second.Delete();

            Assert.True(second.Deleted);
            Assert.Equal(0, first.Successors.Count);
            Assert.Equal(0, second.Purposes.Count);
            Assert.Equal(0, ((Purpose)project.ProjectPurposes["Urgent"]).Items.Count);
        }
    }
}
