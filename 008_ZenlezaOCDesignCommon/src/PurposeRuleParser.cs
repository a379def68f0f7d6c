using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;


namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// Parses rule text into a tree of rule items. Only the shared Instance can be created, because
    /// the constructor is private.
    /// </summary>
    public class PurposeRuleParser
    {
        /// <summary>
        /// Gets all names and operator tokens as well as paranthesis. (whitespace is always excluded)
        /// </summary>
        protected Regex grpEx = new Regex(@"\w{1,}|" + @"\(|\)", RegexOptions.Compiled);
        /// <summary>
        /// The regular expression to check for the number of left paranthesis
        /// </summary>
        protected Regex valParExL = new Regex(@"\(", RegexOptions.Compiled);
        /// <summary>
        /// The regular expression to check for the number of right paranthesis
        /// </summary>
        protected Regex valParExR = new Regex(@"\)", RegexOptions.Compiled);

        /// <summary>
        /// Private, so callers go through the static Instance field.
        /// </summary>
        private PurposeRuleParser()
        {
        }

        /// <summary>
        /// Tries to parse the specified rule text. Returns <c>true</c> if successful; otherwise <c>false</c>.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        public bool TryParse(string ruleText)
        {
            PurposeRule ruleTree;
            return this.TryParse(ruleText, out ruleTree);
        }

        /// <summary>
        /// Tries to parse the specified rule text and populates the specified <see cref="PurposeRule"/> argument with the resulting rule tree. Returns <c>true</c> if successful; otherwise <c>false</c>.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        public bool TryParse(string ruleText, out PurposeRule purposeRule)
        {
            string[] purposeNames;
            return this.TryParse(ruleText, out purposeRule, out purposeNames);
        }

        /// <summary>
        /// Tries to parse the specified rule text and populates the specified <see cref="PurposeRule"/> argument with the resulting rule tree. Returns <c>true</c> if successful; otherwise <c>false</c>. Also returns an array of the names of the purposes found in the rule text.
        /// </summary>
        public bool TryParse(string ruleText, out PurposeRule purposeRule, out string[] purposeNames)
        {
            PurposeRule _ret = new PurposeRule();
            ArrayList _purposeNames = new ArrayList();

            // Any exception thrown while building the tree is caught below and reported as a false
            // result with a null rule.
            try
            {
                //validate paranthesis
                int matchlen_l = this.valParExL.Matches(ruleText).Count;
                // Only the counts of "(" and ")" are compared, so ")(" passes this check even
                // though the order is wrong.
                int matchlen_r = this.valParExR.Matches(ruleText).Count;

                if (matchlen_l != matchlen_r)
                {
                    purposeRule = null;
                    purposeNames = new string[0];
                    return false;
                }

                // Empty "()" pairs are removed before tokenizing, so they add no empty groups to
                // the tree.
                string cleanedText = cleanRuleText(ruleText);
                MatchCollection mc = this.grpEx.Matches(cleanedText);

                bool skipNextMatch = false;
                int mcL = mc.Count;

                // A synthetic root group holds every top-level item. The loop below climbs back up
                // to it before returning.
                IRuleItem currentParent = new RuleItem("<Root>", "");
                currentParent.TreatAsGroup = true;

                IRuleItemSeparator nextChildSepearor = null;

                // A rule made of a single "and" or "or" is accepted. It yields a root holding only
                // that separator and no purpose names.
                if (mcL == 1)
                {
                    if (mc[0].Value.ToLower() == "and")
                    {
                        currentParent.Children.Insert(0, new RuleItemAnd());
                        _ret.RootItem = currentParent;
                        purposeRule = _ret;
                        purposeNames = new string[0];
                        return true;
                    }
                    else if (mc[0].Value.ToLower() == "or")
                    {
                        currentParent.Children.Insert(0, new RuleItemOr());
                        _ret.RootItem = currentParent;
                        purposeRule = _ret;
                        purposeNames = new string[0];
                        return true;
                    }
                }

                for (int i = 0; i < mcL; i++)
                {
                    // Set when the previous token already consumed this one as the operand of
                    // "not".
                    if (skipNextMatch)
                    {
                        skipNextMatch = false;
                        continue;
                    }

                    string val = mc[i].Value;
                    string toChck = val.ToLower();
                    bool negate = false;

                    if (val == "(")
                    {
                        IRuleItem newChild = new RuleItem("", "");
                        newChild.TreatAsGroup = true;

                        if (nextChildSepearor != null
                            && currentParent != null
                            && currentParent.Children.Count > 0)
                        {
                            // A separator is attached only when the parent already has children.
                            // The first child of a group is inserted without one, even after an
                            // operator.
                            currentParent.Children.Add(newChild, nextChildSepearor);
                        }
                        else if (currentParent != null)
                        {
                            currentParent.Children.Insert(0, newChild);
                        }

                        currentParent = newChild;
                    }
                    else if (val == ")")
                    {
                        // A surplus ")" at the root is ignored rather than moving above the root.
                        if (currentParent != null
                            && currentParent.Parent != null)
                        {
                            currentParent = currentParent.Parent;
                        }
                    }
                    else if (toChck == "and"
                        || toChck == "or")
                    {
                        // "and not" / "or not" are folded into one negated separator, and the
                        // "not" token is skipped. For example, "a and not b" gives a, a negated
                        // "and", then b.
                        if (i < mcL - 1)
                        {
                            string nextVal = mc[i + 1].Value.ToLower();

                            if (nextVal == "not")
                            {
                                negate = true;
                                skipNextMatch = true;
                            }
                        }

                        // This separator stays in effect for every later sibling until another
                        // operator replaces it.
                        nextChildSepearor = new RuleItemSeparator(val, val);
                        nextChildSepearor.Negate = negate;
                    }
                    else
                    {
                        IRuleItem newItem;
                        if (toChck == "not")
                        {
                            // The token after "not" becomes a negated item even if it is "(", an
                            // operator or a parenthesis. It is not added to the returned purpose
                            // names.
                            if (i < mcL - 1)
                            {
                                val = mc[i + 1].Value;
                                skipNextMatch = true;
                                newItem = new RuleItem(val, val);
                                newItem.Negate = true;
                            }
                            else
                            {
                                // A trailing "not" with nothing after it makes the rule invalid.
                                purposeRule = null;
                                purposeNames = new string[0];
                                return false;
                            }
                        }
                        else
                        {
                            newItem = new RuleItem(val, val);
                            _purposeNames.Add(val);
                        }

                        if (nextChildSepearor != null
                            && currentParent != null
                            && currentParent.Children.Count > 0)
                        {
                            currentParent.Children.Add(newItem, nextChildSepearor);
                        }
                        else if (currentParent != null)
                        {
                            currentParent.Children.Insert(0, newItem);
                        }
                    }
                }

                // Unbalanced nesting can leave the cursor inside a group, so climb to the root
                // before storing it.
                while (currentParent != null
                    && currentParent.Parent != null)
                {
                    currentParent = currentParent.Parent;
                }

                // Clears TreatAsGroup on every node, including the root and the "(" groups that
                // were flagged while parsing.
                this.setGroupingBehaviour(currentParent, false);

                _ret.RootItem = currentParent;
            }
            catch (Exception)
            {
                purposeRule = null;
                purposeNames = new string[0];
                return false;
            }

            purposeRule = _ret;
            // Names are returned in text order, and duplicates are kept.
            purposeNames = (string[])_purposeNames.ToArray(typeof(string));
            return true;
        }

        /// <summary>
        /// Returns a list (array) containing all the purpose names that occurs in the specified rule text.
        /// </summary>
        public string[] GetPurposeNames(string ruleText)
        {
            // On parse failure this returns an empty array, never null.
            string[] ret;
            PurposeRule rule;
            this.TryParse(ruleText, out rule, out ret);
            return ret;
        }

        /// <summary>
        /// Removes all the purpose names in <paramref name="purposeNames"/> from the specified rule text, if found, and returns the cleaned rule text.
        /// </summary>
        public string RemovePurposesFromRule(IList purposeNames, string ruleText)
        {
            PurposeRule rule;
            if (this.TryParse(ruleText, out rule))
            {
                // The second argument makes lookups ignore case, so "Email" also removes "email".
                HybridDictionary duicPurpNames = new HybridDictionary(purposeNames.Count, true);
                foreach (string name in purposeNames)//create an ignore-case hash dictionary
                    duicPurpNames[name] = null;

                {
                    ArrayList removedItems = new ArrayList();//cannot remove while enumerating thus we populate an array
                    this.RemovePurposes(rule.RootItem, duicPurpNames, removedItems);
                    foreach (IRuleItem item in removedItems)
                        item.Parent.Children.Remove(item);

                    // If the rule text that remains equals one of the removed names, the whole
                    // rule is treated as removed.
                    if (duicPurpNames.Contains(rule.ToRuleText()))//is the top level item removed, return an empty string
                        return string.Empty;
                }
            }
            // If parsing fails, the original text is returned unchanged.
            return rule != null ? rule.ToRuleText() : ruleText;
        }

        private void RemovePurposes(IRuleItem root, HybridDictionary nameDic, ArrayList removedItems)
        {
            // A matching item is collected without visiting its children, so only the outermost
            // match is removed.
            if (nameDic.Contains(root.Name))
            {
                removedItems.Add(root);
                return;
            }

            foreach (IRuleItem child in root.Children)
            {
                this.RemovePurposes(child, nameDic, removedItems);
            }
        }

        private void setGroupingBehaviour(IRuleItem item, bool value)
        {
            foreach (IRuleItem i in item.Children)
            {
                this.setGroupingBehaviour(i, value);
            }
            item.TreatAsGroup = value;
        }

        private static string cleanRuleText(string ruleText)
        {
            return PurposeRuleParser.removeUnecessaryGroups(ruleText);
        }

        private static string removeUnecessaryGroups(string ruleText)
        {
            string rit = ruleText;
            // Only literal "()" is removed. A pair with whitespace inside, such as "( )", still
            // produces an empty group.
            rit = rit.Replace("()", "");
            return rit;
        }

        /// <summary>
        /// Gets a singleton instance of the purpose rule parser.
        /// </summary>
        public static readonly PurposeRuleParser Instance = new PurposeRuleParser();
    }
}
