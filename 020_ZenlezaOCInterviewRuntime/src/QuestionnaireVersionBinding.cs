/*
 * Reads and writes how an item is tied to a questionnaire version. The bound version is kept as a
 * GUID string in the item's dynamic data. The binding mode comes from the item's custom data,
 * falling back to the runtime configuration when the item has no entry.
 */
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Interview.Runtime
{
    internal class QuestionnaireVersionBinding
    {
        private const string QuestionnaireVersionDDEntryName = "QuestionnaireVersion";
        private const string QuestionnaireBindingCDEntryName = "pe:QuestionnaireBinding";

        private readonly IItemBase _item;

        public QuestionnaireVersionBinding(IItemBase item)
        {
            _item = item;
        }

        public Guid? BoundVersion
        {
            get
            {
                string versionStr;
                // A missing entry or a null value gives null. A stored string that is not a GUID
                // makes the Guid constructor throw FormatException.
                if (_item.DynamicData.TryGetValue(QuestionnaireVersionDDEntryName, out versionStr) && versionStr!=null)
                    return new Guid(versionStr);
                return null;
            }
            set
            {
                // Assigning null removes the entry, if present, rather than storing an empty
                // value.
                if (value == null)
                {
                    if (_item.DynamicData.ContainsKey(QuestionnaireVersionDDEntryName))
                        _item.DynamicData.Remove(QuestionnaireVersionDDEntryName);
                }
                else
                {
                    // A value is added or overwritten as Guid.ToString() text, which the getter
                    // parses back.
                    if (!_item.DynamicData.ContainsKey(QuestionnaireVersionDDEntryName))
                        _item.DynamicData.Add(QuestionnaireVersionDDEntryName, value.ToString());
                    else
                        _item.DynamicData[QuestionnaireVersionDDEntryName] = value.ToString();
                }
            }
        }

        public QuestionnaireBinding GetBinding()
        {
            string bindingName;
            // The stored name is parsed ignoring case, so "nobinding" yields NoBinding. A name
            // that matches no member makes Enum.Parse throw ArgumentException.
            if (_item.CustomData.TryGetValue(QuestionnaireBindingCDEntryName, out bindingName))
                return (QuestionnaireBinding) Enum.Parse(typeof (QuestionnaireBinding), bindingName, true);

            // Without a per-item entry, the configured questionnaire binding applies.
            return InterviewRuntimeSection.GetConfiguration().Questionnaire.Binding;
        }
    }
}
