/*
 * Evaluates boolean rule strings such as "A AND (B OR NOT C)" by recursive descent, and
 * PurposeRuleParser resolves each name to whether a project purpose is active. Parse starts
 * ParseExpression, which alternates operands from GetValue with AND/OR operators. GetValue
 * recurses back into ParseExpression for each "(", and both share the rule string and a position
 * that GetNextToken advances by reference. AND and OR have equal precedence and fold left to
 * right, so "A OR B AND C" means (A OR B) AND C. Keywords are case-insensitive, and any other
 * token is handed to LookupValue.
 */
using System;
using System.Globalization;

namespace Zenleza.OC.Shared.Util {

    public abstract class RuleParser {

        #region Overridable Error Functions

        /// <summary>
        /// The error hooks throw by default; an override that returns instead lets parsing continue
        /// from the current position.
        /// </summary>
        protected virtual void ErrorExpectedRightBracket(int pos) {
            throw new RuleParserException("Expected )", pos);
        }

        protected virtual void ErrorMissingLeftBracket() {
            throw new RuleParserException("Missing \"(\".");
        }

        protected virtual void ErrorOperatorExpected(int pos) {
            throw new RuleParserException("Operator expected", pos);
        }

        #endregion Overridable Error Functions

        #region Abstract Functions

        protected abstract bool LookupValue(string val);

        #endregion Abstract Functions

        // Get next value from Rule parser
        // Get token might generate a recursive call to ParseExpression.
        private bool GetValue(ref string rule, ref int pos) {
            // Only an exactly empty rule counts as true; a whitespace-only rule yields an empty
            // token below and throws.
            if (rule == String.Empty) {
                return true;
            }
            string result = GetNextToken(ref rule, ref pos);
            if (result.Length == 0) {
                throw new RuleParserException("Value expected", pos);
            }

            // NOT binds to the single next value, so "NOT A AND B" is (NOT A) AND B.
            if (String.Compare(result, "NOT", true, CultureInfo.InvariantCulture) == 0) {
                return !GetValue(ref rule, ref pos); // Indirect recursion!
            }

            if (result == "(") {
                ReturnReason reason;
                bool res = ParseExpression(ref rule, ref pos,
                                           out reason);
                // End means the text ran out before a matching ")" closed this group.
                if (reason == ReturnReason.End) {
                    ErrorExpectedRightBracket(pos);
                }
                return res;
            }

            try {
                return LookupValue(result);
            }
            catch (MissingPurposeRulePurposeException) {
                throw;
            }
            catch (Exception) {
                throw new RuleParserException(
                        "Rule parser error. Following falue failed to evaluate: " + result, pos);
            }
        }

        public bool Parse(string rule) {
            int StartPos = 0;
            ReturnReason reason;

            bool result = ParseExpression(ref rule, ref StartPos, out reason);
            // At top level, Bracket means a ")" appeared with no matching "(", for example in
            // "A)".
            if (reason == ReturnReason.Bracket) {
                ErrorMissingLeftBracket();
            }
            return result;
        }

        private bool ParseExpression(ref string rule, ref int pos, out ReturnReason reason) {
            bool val1 = GetValue(ref rule, ref pos); // Recursive call!
            while (true) {
                string token = GetNextToken(ref rule, ref pos);
                if (token.Length == 0) {
                    reason = ReturnReason.End;
                    return val1;
                }

                if (token == ")") {
                    reason = ReturnReason.Bracket;
                    return val1;
                }

                if (String.Compare(token, "AND", true, CultureInfo.InvariantCulture) == 0) {
                    // Both operands are evaluated before they are combined, so every name is
                    // looked up even when the result is already decided, and a missing one still
                    // throws.
                    var val2 = GetValue(ref rule, ref pos);

                    val1 = val1 && val2;
                }
                else if (String.Compare(token, "OR", true, CultureInfo.InvariantCulture) == 0) {
                    var val2 = GetValue(ref rule, ref pos);

                    val1 = val1 || val2;
                }
                else {
                    ErrorOperatorExpected(pos);
                }
            }
        }

        /// <summary>
        /// Skips whitespace, then returns "(" or ")" as a one-character token, or else the longest
        /// run up to whitespace or a bracket; for "NOT(A)" at 0 it returns "NOT" and leaves
        /// startingPos at 3.
        /// </summary>
        private string GetNextToken(ref string rule, ref int startingPos) {
            int len = rule.Length;
            while (startingPos < len &&
                   Char.IsWhiteSpace(rule[startingPos])) {
                startingPos++;
            }
            if (startingPos == len) {
                return "";
            }
            int StartPos = startingPos;
            if (rule[StartPos] == '(') {
                startingPos++;
                return "(";
            }
            if (rule[StartPos] == ')') {
                startingPos++;
                return ")";
            }
            while (true) {
                if (startingPos == len) {
                    break;
                }
                var c = rule[startingPos];

                if (startingPos >= len) break;
                if (Char.IsWhiteSpace(c)) break;
                if (c == '(') break;
                if (c == ')') break;

                startingPos++;
            }

            return rule.Substring(StartPos, startingPos - StartPos);
        }
    }

    public class PurposeRuleParser : RuleParser {

        private readonly IProject _project;

        public PurposeRuleParser(IProject project) {
            if (project == null) {
                throw new ArgumentNullException("project");
            }
            _project = project;
        }

        protected override bool LookupValue(string token) {
            if (token == null) {
                throw new ArgumentNullException("token");
            }

            // Names are looked up as ProjectPurposes keys, and an unknown name throws
            // MissingPurposeRulePurposeException, which GetValue lets through.
            if (!_project.ProjectPurposes.ContainsKey(token)) {
                throw new MissingPurposeRulePurposeException(
                        $"The purpose with name '{token}' is not a part of the project '{_project.Name}'.");
            }

            var purpose = (IPurpose)_project.ProjectPurposes[token];
            return purpose.Active;
        }
    }
}
