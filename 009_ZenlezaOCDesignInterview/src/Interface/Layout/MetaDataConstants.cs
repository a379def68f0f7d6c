namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Names of the data entries of questionnaires and pages that the nodes keep in their own
    /// properties ("static data"); all other entries are kept as meta data.
    /// </summary>
    public static class MetaDataConstants
    {
        public const string FormDataTargetNamespace = "FormDataTargetNamespace";
        public const string FormId = "FormId";
        public const string ExternalId = "ExternalId";
        public const string CanChangePageOrder = "CanChangePageOrder";
        public const string UserCanAddOrRemovePages = "UserCanAddOrRemovePages";
        public const string BrokerRuleContentId = "BrokerRuleContentId";
        public const string LayoutIntegrity = "LayoutIntegrity";
        public const string LegacyIdKeys = "LegacyIdKeys";
        public const string LegacyIdValues = "LegacyIdValues";

        public static string[] GetStaticDataMetaDataConstants()
        {
            return new[]
                       {
                           FormDataTargetNamespace, FormId, ExternalId, CanChangePageOrder, UserCanAddOrRemovePages,
                           BrokerRuleContentId, LayoutIntegrity, LegacyIdKeys, LegacyIdValues
                       };
        }
    }
}
