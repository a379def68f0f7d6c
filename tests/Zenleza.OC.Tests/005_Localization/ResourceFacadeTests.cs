/*
 * Checks that ResourceFacade reads texts from named resource sets, returns the key when a text is
 * missing and null when a set is missing, and that the Localized* attributes give a property grid
 * its localized name, description and category.
 */
using System.ComponentModel;
using Xunit;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Tests.Localization
{
    public class ResourceFacadeTests
    {
        /// <summary>
        /// Declared like 010's property types; the texts come from the TextBoxProperties set.
        /// </summary>
        private class TextBoxProperties
        {
            [LocalizedCategory("BasicData")]
            [LocalizedName("IsThousandSeparator_txt", typeof(TextBoxProperties))]
            [LocalizedDescription("IsThousandSeparator_desc", typeof(TextBoxProperties))]
            public bool IsThousandSeparator { get; set; }
        }

        [Fact]
        public void GetText_ReadsTheNamedSet()
        {
            // As 010 InterviewEditorPlugin and 009 INodePropertyDisplayable ask.
            Assert.Equal("Questionnaire", ResourceFacade.Instance.GetText("MenuTexts", "mnuNewInterview"));
            // ResourceNames.Node names the set that holds node texts.
            Assert.Equal("Text box", ResourceFacade.Instance.GetText(ResourceNames.Node, "TextBoxElement"));
        }

        [Fact]
        public void GetMessageAndGetString_ReadTheirOwnSets()
        {
            Assert.Equal("Error pasting", ResourceFacade.Instance.GetMessage("err_title_paste"));
            Assert.Equal("Project", ResourceFacade.Instance.GetString("name_project"));
        }

        [Fact]
        public void MissingTextOrSet_GivesTheKeyOrNoManager()
        {
            // A missing key gives back the key itself, so callers always get a string to show. An
            // unknown set gives no ResourceManager at all.
            Assert.Equal("no_such_key", ResourceFacade.Instance.GetText("MenuTexts", "no_such_key"));
            Assert.Null(ResourceFacade.Instance.GetResourceManager("EnumerationFacade.no_such_enum"));
        }

        [Fact]
        public void PropertyGrid_ShowsTheLocalizedNameDescriptionAndCategory()
        {
            // TypeDescriptor reads the Localized* attributes. For example, the category key
            // "BasicData" turns into "Basic data".
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(TextBoxProperties))["IsThousandSeparator"];

            Assert.Equal("Thousand separator", property.DisplayName);
            Assert.Equal("Whether a thousand separator is shown.", property.Description);
            Assert.Equal("Basic data", property.Category);
        }
    }
}
