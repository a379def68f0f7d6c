/*
 * Walks a compiled XmlSchemaSet depth-first from one global element, handing each schema construct
 * it meets to a matching virtual method and passing a caller-supplied T by ref so results build up
 * in one object. An element resolves to a complex or simple type. A complex type visits its
 * attributes first, then either its particle (sequence, choice, all or group reference) or its
 * simpleContent/complexContent model. Attribute groups, group references and content extensions or
 * restrictions lead back into the same attribute and particle methods. Subclasses supply the
 * sequence, choice, all and any handlers and may override ParseXmlSchemaSimpleType, which does
 * nothing here, to record leaf values. The constructor compiles the set and throws if any
 * validation event was raised, so later parsing always works on a set that compiled without
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    /// <summary>
    /// Generic over the result type T, which subclasses fill as they override the parse methods;
    /// data is passed by ref so a subclass may replace a value-type or reassigned T and the change
    /// reaches the caller.
    /// </summary>
    public abstract class SchemaParser2<T>
    {
        #region Protected Fields
        /// <summary>
        /// The set all lookups run against; it is compiled once in the constructor before any parse
        /// method can be called.
        /// </summary>
        protected readonly XmlSchemaSet schemaSet;
        /// <summary>
        /// Built from the compiled set after validation succeeds; GetNamespacePrefix scans it,
        /// treating each key as a namespace URI and each value as its prefix.
        /// </summary>
        protected Dictionary<string, string> namespaceDictionary;
        /// <summary>
        /// Set by the validation handler during Compile and read immediately afterwards by the
        /// constructor.
        /// </summary>
        protected bool schemaSetValidationFailure;
        #endregion

        #region Protected Abstract Methods
        /// <summary>
        /// Called for choice particles found in complex types, content extensions, content
        /// restrictions and group references; the subclass decides how each alternative is recorded
        /// into data.
        /// </summary>
        protected abstract void ParseSchemaChoice(XmlSchemaChoice xmlSchemaChoice, ref T data);
        
        /// <summary>
        /// Called for sequence particles reached from the same places as choices; descending into
        /// the sequence's items is left to the subclass.
        /// </summary>
        protected abstract void ParseSchemaSequence(XmlSchemaSequence sequence, ref T data);

        /// <summary>
        /// Called for all particles reached from complex types, content models and group
        /// references.
        /// </summary>
        protected abstract void ParseXmlSchemaAll(XmlSchemaAll xmlSchemaAll, ref T data);

        /// <summary>
        /// Declared for wildcard elements so every subclass provides a handler for them.
        /// </summary>
        protected abstract void ParseXmlSchemaAny(XmlSchemaAny anyElement, ref T data);
        #endregion

        #region Protected Fields
        /// <summary>
        /// Initialised by a field initializer, which runs before the constructor body, so the
        /// validation handler can append to it during Compile.
        /// </summary>
        protected StringBuilder validationMessageBuilder = new StringBuilder();
        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of SchemParser.
        /// </summary>
        /// <param name="schemaSet">The set of schemas that this instance of SchemParser should iterate.</param>
        public SchemaParser2(XmlSchemaSet schemaSet)
        {
            // Checked before anything touches the set, because the field is readonly and the
            // handler subscription below would otherwise fail with a less useful exception.
            if (schemaSet == null)
            {
                throw new ArgumentNullException("schemaSet");
            }

            this.schemaSet = schemaSet;
            // Runs before Compile so that schemas this set depends on are present when references
            // are resolved.
            SchemaUtilities.UpdateSchemaSetWithDependiences(ref schemaSet);
            // Subscribed before Compile; with a handler attached, XmlSchemaSet reports errors
            // through events instead of throwing on the first one, so all messages can be
            // collected.
            this.schemaSet.ValidationEventHandler += schemaSet_ValidationEventHandler;
            // Compilation also fills in the post-compilation properties that later lookups and
            // groupRef.Particle rely on.
            this.schemaSet.Compile();

            // Any event sets the flag, warnings included, so a set whose compile reported only
            // warnings still makes the constructor throw with the collected messages.
            if (schemaSetValidationFailure)
            {
                throw new ApplicationException(
                    string.Format("Schema validation failured. Validation Errors:{0} ", validationMessageBuilder.ToString()));
            }
            // Done only after a successful compile, so the prefix map reflects the final set.
            namespaceDictionary = SchemaUtilities.ExtractSerializerNamespaces(this.schemaSet);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Parses the assigned XmlSchemaSet instance starting with the specified global element.
        /// </summary> 
        /// <param name="data">T object for recording parsing results.</param>
        /// <param name="startSchemaElementName">The global element to start the parsing from. The element default namespace will use a default 
        /// prefix.</param>
        protected virtual void ParseSchemaSet(XmlQualifiedName startSchemaElementName, ref T data)
        {
            // GetSchemaElement throws when the name is not a global element, so
            // ParseXmlSchemaElement never receives null from this path.
            XmlSchemaElement startSchemaElement = GetSchemaElement(startSchemaElementName);
            ParseXmlSchemaElement(startSchemaElement, ref data);
        }

        /// <summary>
        /// Parses an instance of XmlSchemaElement.
        /// </summary> 
        /// <param name="data">T object for recording parsing results.</param>
        /// <param name="schemaElement">The schema element to parse.</param>
        protected virtual void ParseXmlSchemaElement(XmlSchemaElement schemaElement, ref T data)
        {
            // Resolves the element's type through the schema set; an element may name its type,
            // declare it inline, or refer to another element, and the lookup is left to
            // SchemaUtilities.
            XmlSchemaType schemaType = SchemaUtilities.GetSchemaTypeFromElement(schemaSet, schemaElement);

            if (schemaType == null)
            {
                // Always throws, so control continues below only when a type was found.
                ThrowNullTypeException(schemaElement, data);
            }

            // Complex types are checked first and return at once, so an element is handled by
            // exactly one branch.
            if (schemaType is XmlSchemaComplexType)
            {
                ParseXmlSchemaComplexType(schemaType as XmlSchemaComplexType, ref data);
                return;
            }
            if (schemaType is XmlSchemaSimpleType)
            {
                ParseXmlSchemaSimpleType(schemaType as XmlSchemaSimpleType, ref data);
                return;
            }
            // Reached when the resolved type is neither complex nor simple; a type name in the XML
            // Schema namespace, such as xs:int, is mapped to its built-in simple type and handled
            // as a simple type.
            if (schemaElement.SchemaTypeName.Namespace == "http://www.w3.org/2001/XMLSchema")
            {
                //// Base schema types
                XmlSchemaSimpleType baseType = XmlSchemaType.GetBuiltInSimpleType(schemaElement.SchemaTypeName);
                ParseXmlSchemaSimpleType(baseType, ref data);
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaComplexType.
        /// </summary>
        /// <param name="complexType">The schema complex type to parse.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseXmlSchemaComplexType(XmlSchemaComplexType complexType, ref T data)
        {
            // A null type is an error here, unlike an absent particle, which is handled below as a
            // normal case.
            if (complexType != null)
            {
                ////Attributes of Complex type
                if (complexType.Attributes.Count > 0)
                {
                    // Attributes are visited before content, so a subclass always sees a type's
                    // attributes before its child particles; for a type with an attribute id and a
                    // sequence, ParseXmlSchemaAttribute(id) runs before ParseSchemaSequence.
                    foreach (XmlSchemaObject attribute in complexType.Attributes)
                    {
                        if (attribute is XmlSchemaAttribute)
                        {
                            ParseXmlSchemaAttribute(attribute as XmlSchemaAttribute, ref data);
                        }
                        else if (attribute is XmlSchemaAttributeGroupRef)
                        {
                            ParseSchemaAttributeGroupRef(attribute as XmlSchemaAttributeGroupRef, ref data);
                        }
                    }
                }
                // In XSD a complex type declares either a direct particle or a
                // simpleContent/complexContent model, so the else branch handles types defined
                // through a content model; a type with neither, having only attributes, ends after
                // the attribute loop.
                XmlSchemaParticle complexTypeParticle = complexType.Particle;
                if (complexTypeParticle != null)
                {
                    // Each particle kind returns after dispatch; a particle of any other kind
                    // falls through and nothing further is recorded.
                    if (complexTypeParticle is XmlSchemaSequence)
                    {
                        ParseSchemaSequence(complexTypeParticle as XmlSchemaSequence, ref data);
                        return;
                    }
                    if (complexTypeParticle is XmlSchemaChoice)
                    {
                        ParseSchemaChoice(complexTypeParticle as XmlSchemaChoice, ref data);
                        return;
                    }
                    if (complexTypeParticle is XmlSchemaAll)
                    {
                        ParseXmlSchemaAll(complexTypeParticle as XmlSchemaAll, ref data);
                        return;
                    }
                    if (complexTypeParticle is XmlSchemaGroupRef)
                    {
                        ParseSchemaGroupRef(complexTypeParticle as XmlSchemaGroupRef, ref data);
                        return;
                    }
                }
                else
                {
                    // Covers types such as a complexContent extension of a base type, whose own
                    // particle sits inside the content model rather than on the type.
                    XmlSchemaContentModel contentModel = complexType.ContentModel;
                    if (contentModel is XmlSchemaSimpleContent)
                    {
                        ParseXmlSchemaSimpleContent(contentModel as XmlSchemaSimpleContent, ref  data);
                        return;
                    }
                    if (contentModel is XmlSchemaComplexContent)
                    {
                        ParseSchemaComplexContent(contentModel as XmlSchemaComplexContent, ref data);
                        return;
                    }
                }
            }
            else
            {
                // data is formatted with its ToString so the message shows how far parsing had
                // got.
                string exceptionMessage = string.Format("Failed extract schema complexType. Data: {0}", data);
                throw new ApplicationException(exceptionMessage);
            }
        }

        /// <summary>
        /// Parses the attributes of the attribute group referenced by an instance of XmlSchemaAttributeGroupRef.
        /// </summary>
        /// <param name="attributeGroupRef">The attribute group ref.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseSchemaAttributeGroupRef(XmlSchemaAttributeGroupRef attributeGroupRef, ref T data)
        {
            // Resolves the referenced group by its qualified name; the result is used without a
            // null check, so the reference is expected to resolve in a set that compiled cleanly.
            XmlSchemaAttributeGroup attributeGroup =
                SchemaUtilities.GetSchemaAttributeGroupFromSchemaSet(schemaSet, attributeGroupRef.RefName);

            // Groups can contain plain attributes and further group references, handled the same
            // way as a complex type's attribute list.
            foreach (XmlSchemaObject attributeObject in attributeGroup.Attributes)
            {
                if (attributeObject is XmlSchemaAttribute)
                {
                    ParseXmlSchemaAttribute(attributeObject as XmlSchemaAttribute, ref data);
                }
                else if (attributeObject is XmlSchemaAttributeGroupRef)
                {
                    // Nested group references recurse here, so a group that includes another group
                    // contributes the inner group's attributes in place, in declaration order.
                    ParseSchemaAttributeGroupRef(attributeObject as XmlSchemaAttributeGroupRef, ref data);
                }
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaGroupRef.
        /// </summary>
        /// <param name="groupRef">XML schema group REF.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseSchemaGroupRef(XmlSchemaGroupRef groupRef, ref T data)
        {
            XmlSchemaGroupBase schemaGroupBase = null;
            // A named reference is looked up among the set's schemas; an unnamed one falls back to
            // the particle already attached to the reference.
            if (groupRef.RefName != XmlQualifiedName.Empty)
            {
                XmlQualifiedName groupRefName = groupRef.RefName;
                XmlSchemaGroup schemaGroup = null;
                // Only schemas whose target namespace matches the reference are searched; for
                // ref="tns:Address" that is the schemas in the namespace bound to tns.
                foreach (var s in schemaSet.Schemas(groupRefName.Namespace))
                {
                    var schema = s as XmlSchema;

                    // The first schema that contains the group wins, and the loop stops there.
                    if (schema.Groups.Contains(groupRefName))
                    {
                        schemaGroup = schema.Groups[groupRefName] as XmlSchemaGroup;
                        break;
                    }
                }
                // A named group that no schema in that namespace defines is reported as an error
                // instead of being skipped.
                if (schemaGroup == null)
                {
                    throw new ApplicationException(
                        string.Format("The group with Name:{0} not found.",
                                      groupRefName));
                }
                schemaGroupBase = schemaGroup.Particle;
            }
            else
            {
                // Uses the particle attached to the reference itself when no name is given.
                schemaGroupBase = groupRef.Particle;
            }

            // Checked in the order sequence, all, choice; a group body of any other kind records
            // nothing.
            if (schemaGroupBase is XmlSchemaSequence)
            {
                ParseSchemaSequence(schemaGroupBase as XmlSchemaSequence, ref data);
                return;
            }
            if (schemaGroupBase is XmlSchemaAll)
            {
                ParseXmlSchemaAll(schemaGroupBase as XmlSchemaAll, ref data);
                return;
            }
            if (schemaGroupBase is XmlSchemaChoice)
            {
                ParseSchemaChoice(schemaGroupBase as XmlSchemaChoice, ref data);
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaAttribute.
        /// </summary>
        /// <param name="schemaAttribute">The schema attribute to parse.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseXmlSchemaAttribute(XmlSchemaAttribute schemaAttribute, ref T data)
        {
            // Only simple types are passed on; when no type is found, the attribute is skipped
            // silently instead of raising an error.
            XmlSchemaType type = SchemaUtilities.GetSchemaTypeFromAttribute(schemaSet, schemaAttribute);
            if (type != null && type is XmlSchemaSimpleType)
            {
                ParseXmlSchemaSimpleType(type as XmlSchemaSimpleType, ref data);
            }
        }

        /// <summary>
        /// Empty by default; elements, attributes and simple content all end here, so a subclass
        /// records leaf values by overriding it, and an override may receive null from the simple
        /// content paths below.
        /// </summary>
        protected virtual void ParseXmlSchemaSimpleType(XmlSchemaSimpleType simpleType, ref T data) { }
        /// <summary>
        /// Parses an instance of XmlSchemaSimpleContent.
        /// </summary>
        /// <param name="simpleContent">The schema simple content.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseXmlSchemaSimpleContent(XmlSchemaSimpleContent simpleContent, ref T data)
        {
            // Simple content holds either an extension or a restriction; any other content leaves
            // data unchanged.
            if (simpleContent.Content is XmlSchemaSimpleContentExtension)
            {
                ParseXmlSchemaSimpleContentExtension(simpleContent.Content as XmlSchemaSimpleContentExtension, ref data);
                return;
            }
            if (simpleContent.Content is XmlSchemaSimpleContentRestriction)
            {
                ParseXmlSchemaSimpleContentRestriction(simpleContent.Content as XmlSchemaSimpleContentRestriction, ref data);
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaSimpleContentRestriction.
        /// </summary>
        /// <param name="simpleContentRestriction">The simple content restriction.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseXmlSchemaSimpleContentRestriction(XmlSchemaSimpleContentRestriction simpleContentRestriction, ref T data)
        {
            //// Parsing Attributes
            foreach (XmlSchemaObject attributeObject in simpleContentRestriction.Attributes)
            {
                // The restriction's own attributes are parsed before the wildcard check, so data
                // may already contain them if the exception below is raised.
                if (attributeObject is XmlSchemaAttribute)
                {
                    ParseXmlSchemaAttribute(attributeObject as XmlSchemaAttribute, ref data);
                }
                else if (attributeObject is XmlSchemaAttributeGroupRef)
                {
                    ParseSchemaAttributeGroupRef(attributeObject as XmlSchemaAttributeGroupRef, ref data);
                }
            }
            //// Punt on this until someone asks for it.
            if (simpleContentRestriction.AnyAttribute != null)
            {
                // An anyAttribute wildcard here stops parsing with an exception instead of being
                // ignored.
                string exceptionMessage =
                    string.Format(
                        "XmlSchemaAnyAttribute inside a XmlSchemaSimpleContentRestriction is " + "not supported by this program. Data: {0}",
                        data);
                throw new ApplicationException(exceptionMessage);
            }
            // The base type decides which simple type describes the element's text content.
            XmlQualifiedName baseType = simpleContentRestriction.BaseTypeName;
            {
                {
                    XmlSchemaSimpleType schemaSimpleType = null;
                    // Base types in the XML Schema namespace are built-in and resolved without
                    // searching the set, for example xs:decimal.
                    if (baseType.Namespace.Equals("http://www.w3.org/2001/XMLSchema"))
                    {
                        schemaSimpleType = XmlSchemaType.GetBuiltInSimpleType(baseType);
                    }
                    else
                    {
                        // A user-defined base is looked up in the set; if it is a complex type
                        // with simple content, the as-cast below yields null.
                        var schemaType = SchemaUtilities.GetSchemaTypeFromSchemaSet(schemaSet, simpleContentRestriction.BaseTypeName);
                        if (schemaType != null)
                        {
                            schemaSimpleType = schemaType as XmlSchemaSimpleType;
                        }
                    }
                    // Called even when schemaSimpleType is null, so overrides must accept a null
                    // simple type.
                    ParseXmlSchemaSimpleType(schemaSimpleType, ref data);
                }
            }
        }
        /// <summary>
        /// Parses an instance of XmlSchemaSimpleContentExtension.
        /// </summary>
        /// <param name="simpleContentExtension">The instance of XmlSchemaSimpleContentExtension.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseXmlSchemaSimpleContentExtension(XmlSchemaSimpleContentExtension simpleContentExtension, ref T data)
        {
            //// Parsing Attributes
            foreach (XmlSchemaObject attributeObject in simpleContentExtension.Attributes)
            {
                // Attributes added by the extension are recorded first, before the wildcard check
                // and the base type.
                if (attributeObject is XmlSchemaAttribute)
                {
                    ParseXmlSchemaAttribute(attributeObject as XmlSchemaAttribute, ref data);
                }
                else if (attributeObject is XmlSchemaAttributeGroupRef)
                {
                    ParseSchemaAttributeGroupRef(attributeObject as XmlSchemaAttributeGroupRef, ref data);
                }
            }

            //// Punt on this until someone asks for it.
            if (simpleContentExtension.AnyAttribute != null)
            {
                // As with restrictions, data may already hold the extension's attributes when this
                // is thrown.
                string exceptionMessage =
                    string.Format(
                        "XmlSchemaAnyAttribute inside a XmlSchemaSimpleContentExtension is " + "not supported by this program. Data: {0}",
                        data);
                throw new ApplicationException(exceptionMessage);
            }
            // Resolved the same way as a restriction's base: built-in types directly, others by
            // searching the set.
            XmlQualifiedName baseType = simpleContentExtension.BaseTypeName;
            {
                {
                    XmlSchemaSimpleType schemaSimpleType = null;
                    if (baseType.Namespace.Equals("http://www.w3.org/2001/XMLSchema"))
                    {

                        schemaSimpleType = XmlSchemaType.GetBuiltInSimpleType(baseType);
                    }
                    else
                    {
                        var schemaType = SchemaUtilities.GetSchemaTypeFromSchemaSet(schemaSet, simpleContentExtension.BaseTypeName);
                        if (schemaType != null)
                        {
                            schemaSimpleType = schemaType as XmlSchemaSimpleType;
                        }

                    }
                    // Receives null when the base is not found or is not a simple type.
                    ParseXmlSchemaSimpleType(schemaSimpleType, ref data);
                }
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaComplexContent.
        /// </summary>
        /// <param name="complexContent">the XmlSchemaComplexContent instance to parse.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseSchemaComplexContent(XmlSchemaComplexContent complexContent, ref T data)
        {
            // Extension is checked before restriction, and any other content kind is ignored.
            if (complexContent.Content is XmlSchemaComplexContentExtension)
            {
                ParseSchemaComplexContentExtension(
                    complexContent.Content as XmlSchemaComplexContentExtension, ref data);
                return;
            }
            if (complexContent.Content is XmlSchemaComplexContentRestriction)
            {
                ParseSchemaComplexContentRestriction(
                    complexContent.Content as XmlSchemaComplexContentRestriction, ref data);
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaComplexContentExtension.
        /// </summary>
        /// <param name="complexContentExtension">The complex content extension.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseSchemaComplexContentExtension(XmlSchemaComplexContentExtension complexContentExtension, ref T data)
        {
            // Only the extension's own attributes and particle are visited here; the base type
            // named by BaseTypeName is not walked by this method.
            if (complexContentExtension != null)
            {
                ////Attributes of ComplexContentExtension
                if (complexContentExtension.Attributes.Count > 0)
                {
                    foreach (XmlSchemaObject xmlSchemaObject in complexContentExtension.Attributes)
                    {
                        if (xmlSchemaObject is XmlSchemaAttribute)
                        {
                            ParseXmlSchemaAttribute(xmlSchemaObject as XmlSchemaAttribute, ref data);
                        }
                        else if (xmlSchemaObject is XmlSchemaAttributeGroupRef)
                        {
                            ParseSchemaAttributeGroupRef(xmlSchemaObject as XmlSchemaAttributeGroupRef, ref data);
                        }
                    }
                }
                //// Punt on this until someone asks for it.
                if (complexContentExtension.AnyAttribute != null)
                {
                    // Raised after the attribute loop, so data may already contain the extension's
                    // attributes.
                    string exceptionMessage =
                        string.Format(
                            "XmlSchemaAnyAttribute inside a XmlSchemaComplexContentExtension is " + "not supported by this program. Data: {0}",
                            data);
                    throw new ApplicationException(exceptionMessage);
                }
                // The extension's particle is dispatched with the same kinds and order as a
                // complex type's own particle.
                XmlSchemaParticle particle = complexContentExtension.Particle;
                if (particle != null)
                {
                    if (particle is XmlSchemaSequence)
                    {
                        ParseSchemaSequence(particle as XmlSchemaSequence, ref data);
                        return;
                    }
                    if (particle is XmlSchemaChoice)
                    {
                        ParseSchemaChoice(particle as XmlSchemaChoice, ref data);
                        return;
                    }
                    if (particle is XmlSchemaAll)
                    {
                        ParseXmlSchemaAll(particle as XmlSchemaAll, ref data);
                        return;
                    }
                    if (particle is XmlSchemaGroupRef)
                    {
                        ParseSchemaGroupRef(particle as XmlSchemaGroupRef, ref data);
                    }
                }
                else
                {
                    // An extension without a particle adds only attributes, which have already
                    // been parsed above, so there is nothing more to record.
                    return;
                }
            }
            else
            {
                // A null extension is reported with the current state of data in the message.
                string errorMessage =
                    string.Format(
                        "Failed extract XmlSchemaComplexContentExtension from XmlSchemaComplexContent. Data: {0}",
                        data);
                throw new ApplicationException(errorMessage);
            }
        }

        /// <summary>
        /// Parses an instance of XmlSchemaComplexContentRestriction.
        /// </summary>
        /// <param name="complexContentRestiction">The XmlSchemaComplexContentRestriction instance to parse.</param>
        /// <param name="data">T object for recording parsing results.</param>
        protected virtual void ParseSchemaComplexContentRestriction(XmlSchemaComplexContentRestriction complexContentRestiction, ref T data)
        {
            // Mirrors the extension handler: attributes, then wildcard check, then particle, with
            // the base type not visited here.
            if (complexContentRestiction != null)
            {
                //// Attributes of Complex type
                if (complexContentRestiction.Attributes.Count > 0)
                {
                    foreach (XmlSchemaObject attribute in complexContentRestiction.Attributes)
                    {
                        if (attribute is XmlSchemaAttribute)
                        {
                            ParseXmlSchemaAttribute(attribute as XmlSchemaAttribute, ref data);
                        }
                        else if (attribute is XmlSchemaAttributeGroupRef)
                        {
                            ParseSchemaAttributeGroupRef(attribute as XmlSchemaAttributeGroupRef, ref data);
                        }
                    }
                }

                //// Punt on this until someone asks for it.
                if (complexContentRestiction.AnyAttribute != null)
                {
                    // As in the other content handlers, this runs after attributes were already
                    // recorded into data.
                    string exceptionMessage =
                        string.Format(
                            "XmlSchemaAnyAttribute inside a XmlSchemaComplexContentRestiction is " + "not supported by this program. Data: {0}",
                            data);
                    throw new ApplicationException(exceptionMessage);
                }
                // A restriction restates the full content it keeps, so parsing its particle covers
                // the restricted content model.
                XmlSchemaParticle particle = complexContentRestiction.Particle;
                if (particle != null)
                {
                    if (particle is XmlSchemaSequence)
                    {
                        ParseSchemaSequence(particle as XmlSchemaSequence, ref data);
                        return;
                    }
                    if (particle is XmlSchemaChoice)
                    {
                        ParseSchemaChoice(particle as XmlSchemaChoice, ref data);
                        return;
                    }
                    if (particle is XmlSchemaAll)
                    {
                        ParseXmlSchemaAll(particle as XmlSchemaAll, ref data);
                        return;
                    }
                    if (particle is XmlSchemaGroupRef)
                    {
                        ParseSchemaGroupRef(particle as XmlSchemaGroupRef, ref data);
                    }
                }
                else
                {
                    // A restriction without a particle has empty content or only narrows
                    // attributes, which have already been parsed above.
                    return;
                }
            }
            else
            {
                string errorMessage =
                    string.Format(
                        "Failed extract XmlSchemaComplexContentRestriction from XmlSchemaComplexContent. Data: {0}",
                        data);
                throw new ApplicationException(errorMessage);
            }
        }




        /// <summary>
        /// Extracts XmlSchemaElement instance represented by the provide qualified name of a global element if exist; otherwise throws 
        /// ApplicationException.
        /// </summary>
        /// <param name="schemaElementName">The XmlQualifiedName of global element.</param>
        /// <returns> XmlSchemaElement instance presented by the provided qulified name.</returns>
        /// <exception cref="ApplicationException">If schemaElement can not be extrcted represented by the provided name.</exception>
        protected XmlSchemaElement GetSchemaElement(XmlQualifiedName schemaElementName)
        {
            // The lookup result is checked here so callers can rely on a non-null element or an
            // exception.
            XmlSchemaElement schemaElement =
                SchemaUtilities.GetSchemaElementFromSchemaSet(schemaSet, schemaElementName);
            // A missing global element is an error rather than an empty result, because parsing
            // cannot start without it.
            if (schemaElement == null)
            {
                string exceptionMessage =
                    string.Format("Failed to extract schema element :{0} from Schema set.", schemaElementName);
                throw new ApplicationException(exceptionMessage);
            }
            return schemaElement;
        }

        /// <summary>
        /// Retrievs the namespace prefix associated with the provided namespace Uri if exists; otherwise string.Empty.
        /// </summary>
        /// <param name="namespaceUri">The namespace for which the prefix is required.</param>
        /// <returns>The prefix corresponding to the provided namespace.</returns>
        protected string GetNamespacePrefix(string namespaceUri)
        {
            // Linear scan over the map built in the constructor; a match is exact and
            // case-sensitive, because the key is compared with string ==.
            foreach (KeyValuePair<string, string> kvpair in namespaceDictionary)
            {
                if (kvpair.Key == namespaceUri)
                {
                    return kvpair.Value;
                }
            }

            // An unknown namespace yields an empty prefix instead of null, so callers can
            // concatenate it without a check.
            return string.Empty;
        }

        /// <summary>
        /// Static and always throws; it reports the element's qualified name, the type name that
        /// failed to resolve, and the data built so far.
        /// </summary>
        protected static void ThrowNullTypeException(XmlSchemaElement schemaElement, T data)
        {
            string exceptionMessage = string.Format(
                    "Failed to extract type defintion for schema Element: {0}. " + "The schema type name:{1} is not found in schema set. Data:{2}",
                    schemaElement.QualifiedName,
                    schemaElement.SchemaTypeName,
                    data);
            throw new ApplicationException(exceptionMessage);
        }

        #endregion

        #region Schema Set validation
        /// <summary>
        /// Called by XmlSchemaSet once per error or warning raised during Compile; each call
        /// appends one line, so several problems are all reported together.
        /// </summary>
        private void schemaSet_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Set regardless of e.Severity, so warnings count as failures too.
            schemaSetValidationFailure = true;
            string message = "Validation Failure Message:{0}, Severity:{1}, Error Message:{2} {3}";
            // Adds the message, severity and exception text, followed by a newline so each event
            // sits on its own line in the final exception message.
            message = string.Format(message, e.Message, e.Severity, e.Exception.Message, Environment.NewLine);
            validationMessageBuilder.Append(message);
        }
        #endregion
    }
}
