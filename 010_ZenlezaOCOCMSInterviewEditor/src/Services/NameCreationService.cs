/*
 * Creates and checks names for components on a design surface. CreateName counts up from 1 until
 * the type name plus that number is not yet a component name in the given container, or in the
 * host's container when none is given. IsValidName accepts identifier-like names, and ValidateName
 * turns a rejection into an ArgumentException.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
    /// <summary>
    /// Names the components created on a layout design surface: the type name followed by the
    /// first number not yet used in the container, e.g. TextBoxLayoutElement1.
    /// </summary>
    public class NameCreationService : INameCreationService
    {
        private readonly IDesignerHost _host;

        public NameCreationService(IDesignerHost host)
        {
            _host = host;
        }

        public string CreateName(IContainer container, Type dataType)
        {
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }
            // If both the given container and the host's Container are null, the loop is skipped
            // and the name always ends in 1.
            IContainer names = container ?? _host.Container;
            int number = 1;
            // For example, if TextBoxLayoutElement1 and TextBoxLayoutElement2 exist, the lookups
            // for 1 and 2 find components, so TextBoxLayoutElement3 is returned.
            while (names != null && names.Components[dataType.Name + number] != null)
            {
                number++;
            }
            return dataType.Name + number;
        }

        public bool IsValidName(string name)
        {
            // The first character must be a letter or '_'; digits may only follow it. So "_a1" is
            // valid, while "1a", "" and null are not.
            if (string.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_'))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return false;
                }
            }
            return true;
        }

        public void ValidateName(string name)
        {
            if (!IsValidName(name))
            {
                throw new ArgumentException("Invalid component name: " + name, "name");
            }
        }
    }
}
