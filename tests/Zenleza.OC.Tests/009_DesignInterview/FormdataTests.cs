/*
 * Exercises form-data generation against MemoryContentEnvironment. CreateProjectOnServer stores
 * the fixture questionnaire and points the FillIn step at it. Generated schemas must accept
 * matching form XML and reject an unknown element. The transaction and receipt outputs are run
 * through the export validators, and only errors count. The last test builds a schema preview
 * through an internal builder and checks that the stored schema is left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Xunit;
using Zenleza.DataExport;
using Zenleza.DataExport.HtmlMerge;
using Zenleza.DataExport.XmlSchema;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class FormdataTests
    {
        /// <summary>
        /// A server holding the order questionnaire, and a project whose fill-in step uses it.
        /// </summary>
        private static Project CreateProjectOnServer(MemoryContentEnvironment server)
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("OrderForm");
            // The memory server keys items by name, so InterviewId below must use the same name.
            server.Add(new QuestionnaireContentItem(QuestionnaireBuilder.Build(questionnaire), questionnaire.ContentId));

            var project = WorkflowFixtures.CreateProject("Ordering");
            var fillIn = (InterviewActivity)project.Preorder.First(n => n.Id == "FillIn");
            fillIn.InterviewId = new ContentId("OrderForm", ContentTypeIds.Questionnaire);
            return project;
        }

        [Fact]
        public void The_xsd_of_a_questionnaire_describes_its_form_data()
        {
            var server = new MemoryContentEnvironment();
            var fillIn = (InterviewActivity)CreateProjectOnServer(server).Preorder.First(n => n.Id == "FillIn");
            var schemas = new XmlSchemaSet();

            // Adds the step's schemas to the set and returns the qualified name of the root
            // element, whose namespace the sample form uses.
            XmlQualifiedName root = fillIn.GetXmlSchemaForAttachedForm(server, schemas);
            // The set must be compiled before documents can be validated against it.
            schemas.Compile();

            var form = new XmlDocument();
            // The element names are the fixture's variable names, and L is one of its drop-down
            // option ids.
            form.LoadXml("<FormBody xmlns='" + root.Namespace + "'><CustomerName>Ann</CustomerName><CustomerSize>L</CustomerSize></FormBody>");
            form.Schemas = schemas;
            var errors = new List<string>();
            // With a handler, validation problems are collected instead of thrown.
            form.Validate((sender, e) => errors.Add(e.Message));
            Assert.Empty(errors);

            form.DocumentElement.AppendChild(form.CreateElement("Unknown", root.Namespace));
            // The list was empty before this pass, so any error now comes from the added element.
            form.Validate((sender, e) => errors.Add(e.Message));
            Assert.NotEmpty(errors);
        }

        [Fact]
        public void The_form_data_of_a_transaction_pass_the_export_server_validators()
        {
            var server = new MemoryContentEnvironment();
            var transaction = (Transaction)CreateProjectOnServer(server).Children[0];
            // With both flags set, two outputs are expected in this order: the transaction XML
            // export and then the OIO XML export.
            transaction.CreateOioXml = true;
            transaction.GenerateSingleSchema = true;

            var formdata = FormdataFacade.Instance.CreateFormdata((ITransaction)transaction, server, null).ToList();

            Assert.Equal(new[] { transaction.TransactionXmlExportName, transaction.OioXmlExportName }, formdata.Select(f => f.Name));
            AssertValid(new SchemaFormDataValidator(), formdata[0].Data);
            AssertValid(new XsltTransformFormDataValidator(), formdata[1].Data);
        }

        [Fact]
        public void The_html_receipt_of_a_submit_step_passes_the_html_merge_validator()
        {
            var server = new MemoryContentEnvironment();
            var submit = (IDataSubmitActivity)CreateProjectOnServer(server).Preorder.First(n => n.Id == "Submit");
            submit.AutoGenerateReceipt = GenerateReceiptType.GenerateHtmlMergeReceipt;

            // Single throws if the receipt is missing or appears twice.
            var receipt = FormdataFacade.Instance.CreateFormdata(submit, server, null).Single(f => f.Name == submit.ReceiptExportName);

            Assert.Equal("HtmlMerge", receipt.Type);
            AssertValid(new HtmlMergeFormDataValidator(), receipt.Data);
        }

        [Fact]
        public void Previewing_the_schema_of_a_step_keeps_its_stored_schema()
        {
            var server = new MemoryContentEnvironment();
            var fillIn = (InterviewActivity)CreateProjectOnServer(server).Preorder.First(n => n.Id == "FillIn");
            // Auto-generation is off and a hand-written schema is stored, so a preview that forces
            // generation must not overwrite it.
            fillIn.AutoGenerateFormXmlSchema = false;
            fillIn.FormXmlSchema = "<Stored />";
            // The builder the schema editor's preview uses (forced generation); it is internal.
            var builderType = typeof(FormdataFacade).Assembly
                .GetType("Zenleza.OC.Design.Interview.Business.Formdata.Builders.SchemaExportFormdataBuilder`1")
                .MakeGenericType(typeof(IDataCollectionActivity));
            // The last constructor argument, true, forces generation.
            var builder = System.Activator.CreateInstance(builderType, fillIn, server, null, true);

            builderType.GetMethod("Build").Invoke(builder, null);

            Assert.Equal("<Stored />", fillIn.FormXmlSchema);
        }

        /// <summary>
        /// Only Error-severity messages are collected, so warnings never fail a test.
        /// </summary>
        private static void AssertValid(FormDataValidator validator, string data)
        {
            var document = new XmlDocument();
            document.LoadXml(data);
            var errors = new List<string>();
            validator.Validate(document.DocumentElement, (message, severity) =>
            {
                if (severity == FormDataValidationSeverity.Error) errors.Add(message);
            });
            Assert.Empty(errors);
        }
    }
}
