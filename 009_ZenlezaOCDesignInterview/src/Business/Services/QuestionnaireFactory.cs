using System;
using System.Collections.Generic;
using System.Reflection;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Creates questionnaire nodes: the element types offered to the user (those marked with
    /// ElementMetadataAttribute), headers, options, converted elements and validation descriptors.
    /// </summary>
    public class QuestionnaireFactory
    {
        public static readonly QuestionnaireFactory Instance = new QuestionnaireFactory();

        private readonly IInterviewNodeTypeSpecifier[] _elements;

        private QuestionnaireFactory()
        {
            var elements = new List<IInterviewNodeTypeSpecifier>();
            foreach (var type in typeof (QuestionnaireFactory).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof (INode).IsAssignableFrom(type))
                {
                    continue;
                }
                var metadata = (ElementMetadataAttribute)System.Attribute.GetCustomAttribute(type, typeof (ElementMetadataAttribute));
                if (metadata != null)
                {
                    elements.Add(new InterviewNodeTypeSpecifier(type, metadata));
                }
            }
            _elements = elements.ToArray();
        }

        /// <summary>
        /// A new array on each call, so callers may sort it.
        /// </summary>
        public IInterviewNodeTypeSpecifier[] GetElements()
        {
            return (IInterviewNodeTypeSpecifier[])_elements.Clone();
        }

        /// <summary>
        /// The element type with the given full type name, or null.
        /// </summary>
        public IInterviewNodeTypeSpecifier LookupElement(string typeName)
        {
            foreach (var element in _elements)
            {
                if (element.Type.FullName == typeName)
                {
                    return element;
                }
            }
            return null;
        }

        public IHeaderElement CreateHeader(string id, string text, ILayoutPositioner positioner, DefaultLayoutStore defaultLayout)
        {
            return new HeaderElement(id, text, positioner, defaultLayout);
        }

        /// <summary>
        /// A radio button element gets a radio button option with its own layout; other targets
        /// get a plain option.
        /// </summary>
        public IOption CreateOption(string id, string text, INode target, ILayoutPositioner positioner, DefaultLayoutStore defaultLayout)
        {
            if (target is IRadioButtonElement)
            {
                return new RadioButtonOption(id, text, positioner, defaultLayout);
            }
            return new Option(id, text);
        }

        /// <summary>
        /// No validation gives null.
        /// </summary>
        public IValidationDescriptor CreateValidationDescriptor(string validation)
        {
            if (string.IsNullOrEmpty(validation))
            {
                return null;
            }
            return new ValidationDescriptor(validation);
        }

        /// <summary>
        /// Creates an element of the given type from an existing one, through the type's copy
        /// constructor that takes the most specific interface the element implements; e.g. a
        /// check box converted to a drop-down goes through the constructor taking IInputElement
        /// rather than the one taking IElement. The layout is left to the caller.
        /// </summary>
        public IElement CreateFrom(IElement element, Type type)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            ConstructorInfo best = null;
            Type bestType = null;
            foreach (var constructor in type.GetConstructors())
            {
                var parameters = constructor.GetParameters();
                if (parameters.Length != 1)
                {
                    continue;
                }
                var parameterType = parameters[0].ParameterType;
                if (!parameterType.IsInterface || !parameterType.IsInstanceOfType(element))
                {
                    continue;
                }
                if (bestType == null || bestType.IsAssignableFrom(parameterType))
                {
                    best = constructor;
                    bestType = parameterType;
                }
            }
            if (best == null)
            {
                throw new ArgumentException(string.Format("{0} cannot be created from {1}.", type, element.GetType()), "type");
            }
            try
            {
                return (IElement)best.Invoke(new object[] {element});
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }
    }
}
