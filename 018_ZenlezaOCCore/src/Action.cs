using System.ComponentModel;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Leaf item of a project tree. Its settings are kept as strings in StaticData, under the
    /// property names used below.
    /// </summary>
    [PropertyInfoList()]
    public class Action : 
        ItemBase
    {

        /// <summary>
        /// For IoC only. Do not use.
        /// </summary>
        public Action()
        { }

        /// <summary>
        /// Create an Action with a provided Execution Context
        /// </summary>
        public Action(IOcExecutionContext executionContext)
            : base(executionContext)
        { }

        /// <summary>
        /// Create an Action with a provided Execution Context
        /// </summary>
        /// <param name="executionContext">IOcExecutionContext for this Action</param>
        /// <param name="autoCloseIfPossible">Overrides normal logic for determining if Action should be auto-closed if possible</param>
        internal Action(IOcExecutionContext executionContext, bool? autoCloseIfPossible)
            : base(executionContext, autoCloseIfPossible)
        { }

        /// <summary>
        /// Gets the fully-qualified class name of this ItemBase
        /// </summary>
        public override string ClassName
        {
            get
            {
                return ClassNameConverter.ActionClassName;
            }
        }

        /// <summary>
        /// Gets or sets the Url specified by this Action
        /// </summary>
        [PropertyInfo("Url", PropertyType.DesignTime)]
        public string Url
        {
            get
            {
                // A value of the form "@name" is resolved, as the variable "name" from
                // Owner.Variables. For example, "@ReturnUrl" reads Variables["ReturnUrl"]. Any
                // other stored value reads back as it is; no value reads back as null.
                if (StaticData.TryGetValue("Url", out string url) && !string.IsNullOrEmpty(url))
                {
                    if (url[0] == '@')
                    {
                        var variableName = url.Substring(1);
                        return Owner.Variables[variableName];
                    }
                    return url;
                }

                return null;
            }
            set
            {
                // The raw text is stored unchanged, including a leading '@', and is resolved again
                // on each read.
                StaticData["Url"] = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Url"));
            }
        }


        /// <summary>
        /// Gets or sets whether the user can close this Action
        /// </summary>
        /// <remarks>Read from the DataEntity's StaticData</remarks>
        [PropertyInfo("UserCanClose", PropertyType.DesignTime)]
        public bool UserCanClose
        {
            get
            {
                var hasProperty = StaticData.TryGetValue("UserCanClose", out var propertyValue);
                // A missing entry, or text that bool.TryParse rejects, falls through to the
                // default below. TryParse ignores case, so "true" and "True" both count.
                if (hasProperty && bool.TryParse(propertyValue, out var value))
                {
                    return value;
                }

                // For backwards-compatibility, the default value should be true.
                return true;
            }
            set
            {
                // Writes "True" or "False", which the getter parses back.
                StaticData["UserCanClose"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets whether this Action should show a link on its parent activity.
        /// </summary>
        /// <remarks>Read from the DataEntity's StaticData</remarks>
        [PropertyInfo("ShowActionLink", PropertyType.DesignTime)]
        public bool ShowActionLink
        {
            get
            {
                var hasProperty = StaticData.TryGetValue("ShowActionLink", out var propertyValue);
                if (hasProperty && bool.TryParse(propertyValue, out var value))
                {
                    return value;
                }
                // A missing or unparsable value means false.
                return false;
            }
            set
            {
                StaticData["ShowActionLink"] = value.ToString();
            }
        }


        /// <summary>
        /// Gets or sets whether the action should close when the URL is accessed.
        /// </summary>
        /// <remarks>Read from the DataEntity's StaticData</remarks>
        [PropertyInfo("UrlClosesAction", PropertyType.DesignTime)]
        public bool UrlClosesAction
        {
            get
            {
                var hasProperty = StaticData.TryGetValue("UrlClosesAction", out var propertyValue);
                if (hasProperty && bool.TryParse(propertyValue, out var value))
                {
                    return value;
                }
                
                // A missing or unparsable value means false.
                return false;
            }
            set
            {
                StaticData["UrlClosesAction"] = value.ToString();
            }
        }


        /// <summary>
        /// Invalid for an Action.  Will throw an Exception.
        /// </summary>
        internal override ItemBase NewChildItem()
        {
            // Actions are leaves, so asking one for a child always throws.
            throw new System.NotImplementedException("Error trying to create a child object for an action");
        }

    }
}
