/*
 * Checks PurposeRuleParser: parsing rule text into a PurposeRule tree and the purpose names in
 * order of appearance, rejecting unbalanced parentheses, removing a purpose together with its
 * operator, and writing a negated group back as text.
 */
using Xunit;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Tests.DesignCommon
{
    public class PurposeRuleParserTests
    {
        [Fact]
        public void TryParse_BuildsTheRuleTree_AndWritesItBack()
        {
            PurposeRule rule;
            string[] names;
            Assert.True(PurposeRuleParser.Instance.TryParse("(Sales OR Support) AND Audit", out rule, out names));
            Assert.Equal(new[] { "Sales", "Support", "Audit" }, names);
            // The round trip compares purpose names, not text, so spacing or casing in ToRuleText
            // output may differ from the input.
            Assert.Equal(PurposeRuleParser.Instance.GetPurposeNames(rule.ToRuleText()), names);
        }

        [Fact]
        public void TryParse_RejectsUnbalancedParentheses()
        {
            // The one-argument overload only reports whether the text parses.
            Assert.False(PurposeRuleParser.Instance.TryParse("(Sales OR Support AND Audit"));
        }

        [Fact]
        public void RemovePurposesFromRule_DropsThePurposeAndItsOperator()
        {
            string result = PurposeRuleParser.Instance.RemovePurposesFromRule(new[] { "Support" }, "Sales OR Support");
            Assert.Equal(new[] { "Sales" }, PurposeRuleParser.Instance.GetPurposeNames(result));
        }

        [Fact]
        public void ToRuleText_KeepsTheNegationOfAGroup()
        {
            PurposeRule rule;
            string[] names;
            Assert.True(PurposeRuleParser.Instance.TryParse("Sales AND Audit", out rule, out names));
            rule.RootItem.Negate = true;
            // Negating the root group writes "Not" before the whole group, keeping it in
            // parentheses.
            Assert.Equal("Not (Sales AND Audit)", rule.ToRuleText());
        }
    }
}
