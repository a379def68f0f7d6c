/*
 * Converts a collection of interview elements to another element type as a single aggregate
 * command. Execute adds one ConvertElementCommand per element of Elements, each with the target
 * type and the default layout store. It then lets the base class execute the collected commands.
 * Elements and ConvertToType are read at Execute time, so changes made through the setters before
 * that still apply.
 */
using System;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Commands;
using System.Xml.Serialization;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    public class ConvertElementsCommand : AbstractAggregateCommand
    {
        private Type _convertToType;
        private NodeCollection _elements;
        private readonly DefaultLayoutStore _defaultLayout;

        public ConvertElementsCommand(NodeCollection elements,Type convertToType, DefaultLayoutStore defaultLayout)
        {
            _convertToType = convertToType;
            _defaultLayout = defaultLayout;
            _elements = elements;
        }
        
        public Type ConvertToType
        {
            get { return _convertToType; }
            set { _convertToType = value; }
        }
               
        public NodeCollection Elements
        {
            get { return _elements; }
            set { _elements = value ; }
        }
        
        public override void Execute()
        {
            foreach (IElement element in Elements)
            {
                // The element is cast to IElement by foreach, so every node in the collection has
                // to implement IElement.
                Commands.Add(new ConvertElementCommand(element, ConvertToType, _defaultLayout));
            }
            base.Execute(); 
        }
    }
}
