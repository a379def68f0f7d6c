/*
 * Defines small serializable name-based types for purposes and name/value attributes, an
 * event-args wrapper carrying a Purpose, and a helper that extracts purpose names from a rule
 * string. Purpose trims its name when it is set and again when it is read. GetPurposeNames treats
 * the rule as words separated by spaces and parentheses and discards the and/or/not keywords.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Zenleza.OC.Design.Interview.Business.Services
{
    [Serializable]
    public class Purpose : NameClass, IPurpose
    {
        public Purpose()
        {
        }

        public Purpose(string name)
            : base(name)
        {
        }

        public Purpose(IPurpose purpose)
            : base(purpose.Name)
        {
        }

        public override string Name
        {
            // A null name is returned as null instead of being trimmed.
            get { return base.Name == null ? base.Name : base.Name.Trim(); }
            set { base.Name = value == null ? value : value.Trim(); }
        }
    }

    [Serializable]
    public class Attribute : NameClass
    {
        public Attribute()
        {
        }

        public Attribute(string name, string value)
            : base(name)
        {
            Value = value;
        }

        public Attribute(Attribute copyFrom) : base(copyFrom.Name)
        {
            Value = copyFrom.Value;
        }

        public string Value { get; set; }
    }

    public class PurposeEventArgs : EventArgs
    {
        private readonly Purpose _purpose;

        public PurposeEventArgs(Purpose purpose)
        {
            _purpose = purpose;
        }

        public Purpose Purpose
        {
            get { return _purpose; }
        }
    }
    public static class PurposeServices
    {
        public static List<string> GetPurposeNames(string purposeRule)
        {
            var purposes = new List<string>();
            // A null, empty or whitespace-only rule yields an empty list.
            if (purposeRule != null && purposeRule.Trim() != string.Empty)
            {
                // For example, "(A or b) AND not A" gives [A, b].
                string[] prts = purposeRule.Split(new[] {' ', '(', ')'});
                foreach (string prt in prts)
                {
                    // Keywords are matched ignoring case, but duplicate names are compared
                    // case-sensitively, so "a" and "A" are both kept.
                    if (prt != string.Empty)
                        if (string.Compare(prt, "or", true) != 0 && string.Compare(prt, "and", true) != 0 && string.Compare(prt, "not", true) != 0)
                            if (!purposes.Contains(prt))
                                purposes.Add(prt);
                }
            }
            return purposes;
        }
    }
}
