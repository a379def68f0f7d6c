/*
 * Presents several property bags as one, so that an editor can change them together. _Init fills
 * this bag's Properties with a copy of each spec whose name is found in every wrapped bag.
 * OnGetValue compares a property's value across all the bags. OnSetValue writes the new value into
 * each bag by reflection. The array is held by reference, so later changes to its elements are
 * seen here.
 */
using System;
using System.Reflection;
using System.Collections.Specialized;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;
using System.Diagnostics;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class AggregatedProperties : PropertyBag
    {
        /// <summary>
        /// OnGetValue reads index 0 first, so the array must hold at least one bag.
        /// </summary>
        private PropertyBag[] displayObjects;

        public AggregatedProperties(PropertyBag[] displayObjects)
        {
            this.displayObjects = displayObjects;
        }

        protected void _Init()
        {
            // These are the names already handled, so a property found in several bags is added at
            // most once. A name is recorded even when it is not shared, which skips it on later
            // passes too.
            StringCollection ind = new StringCollection();
            bool flag;

            foreach (PropertyBag pb in displayObjects)
            {
                foreach (PropertySpec spec in pb.Properties)
                {
                    flag = true;
                    // flag stays true only if every bag, the current one included, has a spec with
                    // this name.
                    foreach (PropertyBag pb2 in displayObjects)
                    {
                        if (pb2.Properties.Find(spec.Name) == null)
                        {
                            flag = false;
                            break;
                        }
                    }

                    if (ind.Contains(spec.Name))
                        continue;
                    ind.Add(spec.Name);
                    if (flag)
                    {
                        // add only shared properties to the list
                        Properties.Add(new PropertySpec(spec));
                    }
                }
            }
        }

        protected override void OnGetValue(PropertySpecEventArgs e)
        {
            base.OnGetValue(e);

            // Example: two bags holding 5 and 5 show 5. For an int property holding 5 and 7, the
            // loop stops at the second bag and shows 0.
            object v1 = displayObjects[0].Properties.Find(e.Property.Name).PropertyRef.GetValue(displayObjects[0], null);
            for (int i = 1; i < displayObjects.Length; i++)
            {
                object v2 = displayObjects[i].Properties.Find(e.Property.Name).PropertyRef.GetValue(displayObjects[i], null);
                if (!object.Equals(v1, v2))
                {
                    // When any item differs, the editor shows a fresh instance of the property
                    // type instead. For value types this is the zero value, such as 0 or false.
                    // Strings show as empty; other reference types need a public parameterless constructor.
                    e.Value = e.Property.PropertyRef.PropertyType == typeof(string)
                        ? (object)string.Empty
                        : Activator.CreateInstance(e.Property.PropertyRef.PropertyType);
                    return;
                }
            }
            e.Value = v1;
        }

        protected override void OnSetValue(PropertySpecEventArgs e)
        {
            base.OnSetValue(e);

            // Bags are set in array order. If one setter throws, the earlier bags are already
            // changed and the later ones keep their old value.
            foreach (PropertyBag pb in displayObjects)
            {
                PropertySpec ps = pb.Properties.Find(e.Property.Name);
                Trace.Assert(ps != null);
                try
                {
                    ps.PropertyRef.SetValue(pb, e.Value, null);
                }
                catch (TargetInvocationException te)
                {
                    // Rethrows the innermost exception from the setter rather than the reflection
                    // wrapper.
                    throw te.GetBaseException();
                }
            }
        }
    }
}
