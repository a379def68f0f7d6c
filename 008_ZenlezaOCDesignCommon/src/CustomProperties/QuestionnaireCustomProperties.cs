namespace Zenleza.OC.Design.Common.CustomProperties
{
    using System;
    using System.Collections;

    /// <summary>
    ///     Is the customproperties for a questionnaire.
    /// </summary>
    [Serializable]
    public class QuestionnaireCustomProperties : CustomProperties
    {
        /// <summary>
        ///     Defines a new questionnaire customproperties object from the xml provided and default values.
        /// </summary>
        /// <param name="Definition">Contents of customproperties element for the object</param>
        public QuestionnaireCustomProperties(string Definition)
            : base(Definition)
        {
        }

        /// <summary>
        ///     Defines a new questionnaire customproperties object from the xml provided and default values.
        /// </summary>
        /// <param name="Definition">Contents of customproperties element for the object</param>
        public QuestionnaireCustomProperties(CustomProperties Definition)
            : base(Definition) { }

        /// <summary>
        ///     Defines a new questionnaire customproperties object.
        /// </summary>
        public QuestionnaireCustomProperties()
        {
        }

        /// <summary>
        ///     Serializationconstructor
        /// </summary>
        /// <param name="info">Serializationinfo</param>
        /// <param name="context">Streamingcontext</param>
        protected QuestionnaireCustomProperties(System.Runtime.Serialization.SerializationInfo info,
                                                System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        ///     Gets and sets the contents of the helpid element. This is used to pinpoint
        ///     an article relevant to the current question in the online helpsystem.
        /// </summary>
        public string HelpID
        {
            get
            {
                return GetCustomProperty("helpid").Value;
            }
            set
            {
                GetCustomProperty("helpid").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the exitlink element. Should provide an URI for
        ///     the source to be linked to, when the exitlink declaration is fired in the backend.
        /// </summary>
        public string ExitLink
        {
            get
            {
                return GetCustomProperty("exitlink").Value;
            }
            set
            {
                GetCustomProperty("exitlink").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the turbo element. This is used to enable
        ///     attributes like hidden - relevant for each question.
        /// </summary>
        public bool Turbo
        {
            get
            {
                // Only the exact lowercase "true" reads as true; any other text, or none, reads as
                // false. The setter writes lowercase so its values read back the same.
                return bool.TrueString.ToLower() == GetCustomProperty("turbo").Value;
            }
            set
            {
                // ToLower matches bool.ToString() output ("True") to the lowercase text the getter
                // compares against.
                GetCustomProperty("turbo").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the minimum frontend version required to run the questionnaire.
        /// </summary>
        public string MinimumFrontendVersion
        {
            get
            {
                // Version text is stored and returned verbatim; nothing here parses, compares or
                // checks its format.
                return GetCustomProperty("minimumfrontendversion").Value;
            }
            set
            {
                GetCustomProperty("minimumfrontendversion").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the minimum backend version required to run the questionnaire.
        /// </summary>
        public string MinimumBackendVersion
        {
            get
            {
                return GetCustomProperty("minimumbackendversion").Value;
            }
            set
            {
                GetCustomProperty("minimumbackendversion").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the OCMS version used to design the questionnaire.
        /// </summary>
        public string OcmsVersion
        {
            get
            {
                return GetCustomProperty("ocmsversion").Value;
            }
            set
            {
                GetCustomProperty("ocmsversion").Value = value;
            }
        }

        /// <summary>
        ///     Gets a collection of all <see cref="CustomProperty" />'s names that is supported by questionnaire customproperties
        ///     object.
        /// </summary>
        public override IList SupportedNames
        {
            get 
            {
                // Adds the questionnaire-level names to the list the base returns; that list must
                // accept Add.
                IList collection = base.SupportedNames;
                collection.Add("exitlink");
                collection.Add("helpid");
                collection.Add("turbo");
                return collection;
            }
        }
    }
}
