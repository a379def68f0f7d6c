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
        private static readonly XmlQualifiedName Person = new XmlQualifiedName("Person", "urn:test:person");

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
            var names = new ProjectVariablesGenerator(schema, false)
                .GenerateProjectVariables(new XmlInstanceGenerator(schema, false).GenerateEmptyXmlInstance(Person), Person, culture);
            var values = new Dictionary<string, string>();
            foreach (var name in names.Keys)
            {
                values[name] = name.EndsWith("Born") ? "05/17/1970 00:00:00" : name.EndsWith("Children") ? "3" : "Ada";
            }

            XmlDocument instance = new XmlInstanceGenerator(schema, false).GeneratePrefilledXmlInstance(values, culture, Person);
            var back = new ProjectVariablesGenerator(schema, false).GenerateProjectVariables(instance, Person, culture);

            Assert.Equal(3, values.Count);
            Assert.Equal(values, back);
            Assert.Contains("1970-05-17", instance.OuterXml);
        }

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
            Assert.Equal("0", PrefilledValue("nonPositiveInteger", "0"));
        }

        [Fact]
        public void PrefilledDateTimeIsWrittenInXmlFormWhateverTheThreadCulture()
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
            try
            {
                Assert.Equal("2026-12-14T10:30:00", PrefilledValue("dateTime", "12/14/2026 10:30"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
