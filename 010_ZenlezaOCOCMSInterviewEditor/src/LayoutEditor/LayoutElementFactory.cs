using System;
using System.Reflection;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.OCMS.InterviewEditor.LayoutEditor
{
    /// <summary>
    /// Factory creating layout elements by reflection.
    /// </summary> 
    public class LayoutElementFactory
    {
        /// <summary>
        /// Gets an instances of the unique static instance.
        /// </summary>
        public static readonly LayoutElementFactory Instance = new LayoutElementFactory();

        /// <summary>
        /// Using reflection creates an instance of the layout element.
        /// </summary>
        /// <param name="layoutElementType">The full name space string for the layout element type.</param>
        /// <param name="assembly">The assembly to load the layout element type.</param>
        /// <returns>An instance of the layout element.</returns>
        public ILayoutElement GetLayoutElement(string layoutElementType, Assembly assembly)
        {
            // Both arguments are required; a null for either is reported as an argument error
            // rather than a failed lookup.
            if (layoutElementType == null)
            {
                throw new ArgumentNullException("layoutElementType");
            }
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // The lookup is case-sensitive and needs a public parameterless constructor. An
            // unknown type name gives null, and a type that is not an ILayoutElement throws on the
            // cast.
            return (ILayoutElement) assembly.CreateInstance(layoutElementType, false);
        }
    }
}
