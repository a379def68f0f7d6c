/*
 * Checks that schema-driven XML instances and project variables agree. An XmlInstanceGenerator
 * builds an empty or prefilled instance for one element of a compiled XmlSchemaSet, and a
 * ProjectVariablesGenerator reads a name-to-value dictionary back out of an instance. Schemas come
 * from Person.xsd in the test output folder or from small inline schemas built by PrefilledValue
 * and Compile. The tests cover round trips, the XML form of integers and dates whatever the thread
 * culture, resolved entities, repeated choices and attributes added by an extension.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Xunit;
using Zenleza.OC.SchemaFunctionality.SchemaTransformations;

namespace Zenleza.OC.Tests.SchemaTransformations
{
    public class ProjectVariablesRoundTripTests
    {
        /// <summary>
        /// The root element of the Person.xsd tests; its namespace is the one the hand-written
        /// instance below binds to the p prefix.
        /// </summary>
        private static readonly XmlQualifiedName Person = new XmlQualifiedName("Person", "urn:test:person");

        /// <summary>
        /// Compile is needed before generating, because an XmlSchemaSet only fills its global
        /// element and type tables once it is compiled.
        /// </summary>
        private static XmlSchemaSet LoadSchema()
        {
            var set = new XmlSchemaSet();
            set.Add(null, Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "006_SchemaTransformations", "Data", "Person.xsd"));
            set.Compile();
            return set;
        }

        [Fact]
        public void PrefilledInstanceGivesBackTheSameVariables()
        {
            var schema = LoadSchema();
            var culture = CultureInfo.InvariantCulture;
            // The names are taken from an empty instance, so the test needs no hand-kept list of
            // them; only the keys of this dictionary are used.
            var names = new ProjectVariablesGenerator(schema, false)
                .GenerateProjectVariables(new XmlInstanceGenerator(schema, false).GenerateEmptyXmlInstance(Person), Person, culture);
            var values = new Dictionary<string, string>();
            foreach (var name in names.Keys)
            {
                // Each name gets a value that suits its type, chosen by its suffix: a name ending
                // in Born gets an invariant month/day/year date, one ending in Children gets an
                // integer, and any other name gets plain text.
                values[name] = name.EndsWith("Born") ? "05/17/1970 00:00:00" : name.EndsWith("Children") ? "3" : "Ada";
            }

            XmlDocument instance = new XmlInstanceGenerator(schema, false).GeneratePrefilledXmlInstance(values, culture, Person);
            var back = new ProjectVariablesGenerator(schema, false).GenerateProjectVariables(instance, Person, culture);

            // Exactly three names must come from the empty instance, so a missing or extra
            // variable fails here rather than only in the comparison below.
            Assert.Equal(3, values.Count);
            // Every name must come back with the same string, so the date written into the XML
            // must be read back and formatted again as 05/17/1970 00:00:00 in the invariant
            // culture.
            Assert.Equal(values, back);
            // The date is written in its xs:date year-month-day form, not in the form it was given
            // in.
            Assert.Contains("1970-05-17", instance.OuterXml);
        }

        /// <summary>
        /// Builds a schema holding one element of the named built-in XSD type, prefills that
        /// element with the value and returns its text, so a test sees just how that one value is
        /// written.
        /// </summary>
        private static string PrefilledValue(string type, string value)
        {
            var schema = new XmlSchemaSet();
            schema.Add(null, XmlReader.Create(new StringReader(
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:test:value' elementFormDefault='qualified'>"
                + "<xs:element name='Value' type='xs:" + type + "' /></xs:schema>")));
            schema.Compile();
            return new XmlInstanceGenerator(schema, true).GeneratePrefilledXmlInstance(new Dictionary<string, string> { { "Value", value } },
                CultureInfo.InvariantCulture, new XmlQualifiedName("Value", "urn:test:value")).DocumentElement.InnerText;
        }

        [Fact]
        public void PrefilledInstanceTakesZeroAsNonPositiveInteger()
        {
            // Zero is the edge of the nonPositiveInteger range: it must be accepted and written as
            // "0".
            Assert.Equal("0", PrefilledValue("nonPositiveInteger", "0"));
        }

        [Fact]
        public void NonNegativeIntegerRejectsANegativeValueWithLeadingSpace()
        {
            var convert = new ConvertToXmlDataTypes(CultureInfo.InvariantCulture);
            // A leading space is trimmed from a valid value.
            Assert.Equal("5", convert.FormatNonNegativeInteger(" 5"));
            // The same space must not let a negative value through; ThrowsAny also accepts any
            // type derived from ApplicationException.
            Assert.ThrowsAny<System.ApplicationException>(() => convert.FormatNonNegativeInteger(" -5"));
        }

        [Fact]
        public void PrefilledDateTimeIsWrittenInXmlFormWhateverTheThreadCulture()
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The thread culture is set to one whose date form differs from the invariant one, to
            // show that it has no effect on the output.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
            try
            {
                // The value is read in the invariant culture that is passed in (month first, so
                // 12/14 is the 14th of December) and written as an xs:dateTime with no offset.
                Assert.Equal("2026-12-14T10:30:00", PrefilledValue("dateTime", "12/14/2026 10:30"));
            }
            finally
            {
                // Restored in finally, so later tests on this thread do not run under fi-FI even
                // when the assertion fails.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Wraps a schema body in a schema whose target namespace urn:a is bound to the prefix a,
        /// so the body can refer to its own named types as a:Name; qualified element form puts
        /// local elements in that namespace too.
        /// </summary>
        private static XmlSchemaSet Compile(string body)
        {
            var schema = new XmlSchemaSet();
            schema.Add(null, XmlReader.Create(new StringReader(
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:a' xmlns:a='urn:a' elementFormDefault='qualified'>"
                + body + "</xs:schema>")));
            schema.Compile();
            return schema;
        }

        [Fact]
        public void VariableValueIsTheElementTextWithEntitiesResolved()
        {
            var instance = new XmlDocument();
            // The escaped ampersand in the text must come back as a single character.
            instance.LoadXml("<p:Person xmlns:p='urn:test:person'><p:Name>Tom &amp; Jerry</p:Name><p:Born>1970-05-17</p:Born><p:Children>3</p:Children></p:Person>");

            var values = new ProjectVariablesGenerator(LoadSchema(), false).GenerateProjectVariables(instance, Person, CultureInfo.InvariantCulture);

            // Variable names carry the prefix that the instance uses, here p:.
            Assert.Equal("Tom & Jerry", values["p:Name"]);
        }

        [Fact]
        public void RepeatedChoiceOfANamedComplexTypeKeepsEveryInstance()
        {
            // The choice allows any number of Line elements or one Note, and Line is of a named
            // complex type.
            var schema = Compile("<xs:complexType name='Item'><xs:sequence><xs:element name='V' type='xs:string' /></xs:sequence></xs:complexType>"
                + "<xs:element name='Order'><xs:complexType><xs:choice><xs:element name='Line' type='a:Item' maxOccurs='unbounded' />"
                + "<xs:element name='Note' type='xs:string' /></xs:choice></xs:complexType></xs:element>");
            var order = new XmlQualifiedName("Order", "urn:a");
            // A repeated element is indexed from 1 and each step is joined with a dot, so
            // a:Line[2].a:V is V inside the second Line.
            var values = new Dictionary<string, string> { { "a:Line[1].a:V", "one" }, { "a:Line[2].a:V", "two" } };

            XmlDocument instance = new XmlInstanceGenerator(schema, false).GeneratePrefilledXmlInstance(values, CultureInfo.InvariantCulture, order);

            Assert.Equal(values, new ProjectVariablesGenerator(schema, false).GenerateProjectVariables(instance, order, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ExtensionAddingOnlyAttributesGivesTheirVariables()
        {
            // The extension adds only an attribute to Base, with no content particles of its own.
            var schema = Compile("<xs:complexType name='Base'><xs:sequence><xs:element name='N' type='xs:string' /></xs:sequence></xs:complexType>"
                + "<xs:element name='R'><xs:complexType><xs:complexContent><xs:extension base='a:Base'>"
                + "<xs:attribute name='id' type='xs:string' /></xs:extension></xs:complexContent></xs:complexType></xs:element>");
            var instance = new XmlDocument();
            instance.LoadXml("<a:R xmlns:a='urn:a' id='7'><a:N>n</a:N></a:R>");

            var values = new ProjectVariablesGenerator(schema, false).GenerateProjectVariables(instance, new XmlQualifiedName("R", "urn:a"), CultureInfo.InvariantCulture);

            // An attribute is named with a leading @ and no prefix, since an unqualified attribute
            // has no namespace.
            Assert.Equal("7", values["@id"]);
        }
    }
}
