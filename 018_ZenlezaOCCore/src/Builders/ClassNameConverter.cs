/*
 * Maps between the five stored class-name strings and the ClassName enum: GetClassName turns a
 * member into its string, and GetClassId turns a string into the member's int value. The ItemBase
 * subclasses return these same strings from their ClassName property.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.OC.Core.Builders
{
    internal static class ClassNameConverter
    {
        /// <summary>
        /// string.Intern returns the pooled instance, so each field is the same string instance as
        /// the matching literal.
        /// </summary>
        public static readonly string ActionClassName = string.Intern("Core.Compatibility.Action");
        public static readonly string ActivityClassName = string.Intern("Core.Compatibility.Activity");
        public static readonly string ActivitySetClassName = string.Intern("Core.Compatibility.ActivitySet");
        public static readonly string PhaseClassName = string.Intern("Core.Compatibility.Phase");
        public static readonly string ProjectClassName = string.Intern("Core.Root");
        /// <summary>
        /// InvariantCultureIgnoreCase lets "core.compatibility.action" map to Action as well; the
        /// initializer would throw if two names differed only by case.
        /// </summary>
        private static readonly Dictionary<string, ClassName> classNames = new Dictionary<string, ClassName>(StringComparer.InvariantCultureIgnoreCase)
                                                                               {
                                                                                   {ActivitySetClassName, ClassName.ActivitySet},
                                                                                   {ActivityClassName, ClassName.Activity},
                                                                                   {ActionClassName, ClassName.Action},
                                                                                   {PhaseClassName, ClassName.Phase},
                                                                                   {ProjectClassName, ClassName.Project},
                                                                               };

        public static string GetClassName(ClassName className)
        {
            switch (className)
            {
                case ClassName.Action:
                    return ActionClassName;
                case ClassName.Activity:
                    return ActivityClassName;
                case ClassName.ActivitySet:
                    return ActivitySetClassName;
                case ClassName.Phase:
                    return PhaseClassName;
                case ClassName.Project:
                    return ProjectClassName;
                default:
                    // Any value outside the five named members, such as a cast integer, lands
                    // here.
                    throw new ArgumentException("Unknown class name " + className, nameof(className));
            }
        }

        public static int GetClassId(string className)
        {
            if (className == null)
                throw new ArgumentNullException(nameof(className));

            if (classNames.TryGetValue(className, out ClassName id))
            {
                return (int)id;
            }
            // A null name throws ArgumentNullException above; any other unknown name throws
            // ArgumentException here.
            throw new ArgumentException("Unknown class name " + className, nameof(className));
        }
    }
}
