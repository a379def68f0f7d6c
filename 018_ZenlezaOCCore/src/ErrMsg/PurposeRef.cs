/*
 * Message constants for a purpose reference. Two cover a purpose or item reference set to null,
 * and two cover one left unset with no OnInitPurpose or OnInitItem handler to supply it.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class PurposeRef
    {
        public const string PurposeRefNull = "PurposeRef Error: Purpose reference was initialised to null. Must be a value.";
        public const string ItemRefNull = "PurposeRef Error: Item reference was initialised to null. Must be a value.";
        public const string NoPurposeRef = "PurposeRef Error: Purpose reference has not been set and no OnInitPurpose event handler has been set.";
        public const string NoItemRef = "PurposeRef Error: Item reference has not been set and no OnInitItem event handler has been set.";

        private PurposeRef()
        {
        }
    }
}
