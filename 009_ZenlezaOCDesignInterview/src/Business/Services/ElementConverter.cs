/*
 * Creates interview elements of a requested type by copy construction and uses reflection to match
 * types. CreateFrom turns an interface into the first concrete type in this assembly that
 * implements it and IElement, then passes the source element to that type's constructor. The
 * protected helpers find the most specific interface two types share below a root interface, and
 * the constructor of a type that takes it.
 */
using System;
using System.Reflection;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Converts an interview element to another one.
    /// </summary>
    public class ElementConverter
    {
        /// <summary>
        /// Creates a new instance of the given type 
        /// </summary>
        public IElement CreateFrom(IElement copyFromInstance, Type type)
        {
            // Candidate types come only from the assembly that defines this converter class.
            Assembly assembly = this.GetType().Assembly;

            Type elementType;

            if (type.IsInterface)
            {
                // The match is by interface name, and the first suitable type in GetTypes order
                // wins.
                elementType = FindElement(assembly.GetTypes(), type.Name);
            } else
            {
                elementType = type;
            }

            if (elementType == null)
            {
                // Returns null when no concrete type implements the interface.
                return null;
            }
            else
            {
                // The chosen type needs a public constructor that accepts the source element;
                // otherwise Activator throws.
                return (IElement) Activator.CreateInstance(elementType, new object[] { copyFromInstance });
            }
        }

        protected Type FindElement(Type[] types, string typeName)
        {
            Type foundType = null;

            foreach (Type t in types)
            {
                if (t.GetInterface(typeName) != null &&
                    t.GetInterface("IElement") != null &&
                    t.IsAbstract == false)
                {
                    foundType = t;
                    break;
                }
            }

            return foundType;
        }

        /// <summary>
        /// Finds the constructor of newType that takes the most specific interface the two types have in common.
        /// </summary>
        protected ConstructorInfo GetMostSpecificConstructor(Type newType, Type convertFromType)
        {
            if (newType.IsInterface) throw new ArgumentException("newType must not be interface type");

            // The shared interface is passed to GetConstructor, which yields null when newType has
            // no constructor taking exactly that type.
            Type mostSpecificInterface = GetMostSpecificInterface(newType, convertFromType, typeof(IElement));

            return newType.GetConstructor(new Type[] { mostSpecificInterface });
        }

        protected Type GetMostSpecificInterface(Type a, Type b, Type root)
        {
            if (a == null) throw new ArgumentNullException("a");
            if (b == null) throw new ArgumentNullException("b");

            Type[] aList = GetInterfaces(a);
            Type[] bList = GetInterfaces(b);

            // GetInterfaces counts an interface type as one of its own interfaces, so the shared
            // set can include the compared interfaces themselves.
            Type[] intersection = Intersect(aList, bList);

            Type[] reducedIntersection = ReduceToRoot(root, intersection);

            // Looks for the shared interface that extends all the others. With IElement, IQuestion
            // and ITextQuestion, where ITextQuestion extends IQuestion, ITextQuestion is returned.
            // Two unrelated branches give null.
            foreach (Type t in reducedIntersection)
            {
                Type[] tInterfaces = ReduceToRoot(root, GetInterfaces(t));
                if (ArrayEquals(tInterfaces, reducedIntersection))
                {
                    return t;
                }
            }

            //nothing found
            return null;
        }

        protected bool ArrayEquals(System.Collections.IList a, System.Collections.IList b)
        {
            // Compares as sets: equal counts plus each item of a found in b.
            if (a.Count != b.Count) return false;

            foreach (object o in a)
            {
                int index = b.IndexOf(o);
                if (index == -1)
                {
                    return false;
                }
            }
            return true;
        }

        protected Type[] ReduceToRoot(Type root, Type[] list)
        {
            System.Collections.ArrayList reduced = new System.Collections.ArrayList();

            foreach (Type t in list)
            {
                // Keeps only types that are the root or extend it.
                if (new System.Collections.ArrayList(GetInterfaces(t)).Contains(root))
                {
                    reduced.Add(t);
                }
            }
            return (Type[])reduced.ToArray(typeof(Type));
        }

        protected Type[] GetInterfaces(Type type)
        {
            if (type.IsInterface)
            {
                return (Type[])new System.Collections.ArrayList(type.GetInterfaces()) { type }.ToArray(typeof(Type));
            }
            else
            {
                return type.GetInterfaces();
            }
        }

        protected Type[] Intersect(Type[] aList, Type[] bList)
        {
            System.Collections.ArrayList intersection = new System.Collections.ArrayList();

            foreach(Type t in aList)
            {
                if (new System.Collections.ArrayList(bList).Contains(t))
                {
                    intersection.Add(t);
                }
            }

            return (Type[])intersection.ToArray(typeof(Type));
        }

    }
}
