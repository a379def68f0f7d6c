/*
 * Turns a workflow activity or a transaction into formdata definitions by picking an ordered list
 * of builders for the input type and running each one. Each CreateFormdata overload is a lazy
 * iterator. GetBuilders runs only when the caller starts enumerating, builders run in list order,
 * and null results are dropped, so list order is output order. The export-connector path is
 * separate and walks the transaction's data submission activities directly. One shared instance is
 * exposed through Instance.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
	public class FormdataFacade : IFormdataFacade
	{
		/// <summary>
		/// Set by the static constructor. The internal setter lets code in the same assembly swap
		/// in another implementation, such as a subclass that overrides GetBuilders.
		/// </summary>
		public static IFormdataFacade Instance { get; internal set; }

		static FormdataFacade()
		{
			Instance = new FormdataFacade();
		}

		/// <summary>
		/// Because of yield return, nothing here runs until enumeration starts, and each new
		/// enumeration creates fresh builders and calls Build again. A builder that returns null
		/// adds nothing, so the five builders for this activity can yield anywhere from zero to
		/// five definitions.
		/// </summary>
		public IEnumerable<FormdataDefinition> CreateFormdata(IDataSubmitActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			var builders = GetBuilders(activity, targetEnvironment, versionProvider);

			foreach (var builder in builders)
			{
				var formdata = builder.Build();
				if (formdata != null)
					yield return formdata;
			}
		}

		public IEnumerable<FormdataDefinition> CreateFormdata(IInfoPathActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			var builders = GetBuilders(activity, targetEnvironment, versionProvider);

			foreach (var builder in builders)
			{
				var formdata = builder.Build();
				if (formdata != null)
					yield return formdata;
			}
		}

		public IEnumerable<FormdataDefinition> CreateFormdata(ICustomInterviewActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			var builders = GetBuilders(activity, targetEnvironment, versionProvider);

			foreach (var builder in builders)
			{
				var formdata = builder.Build();
				if (formdata != null)
					yield return formdata;
			}
		}

		public IEnumerable<FormdataDefinition> CreateFormdata(ISigningActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			var builders = GetBuilders(activity, targetEnvironment, versionProvider);

			foreach (var builder in builders)
			{
				var formdata = builder.Build();
				if (formdata != null)
					yield return formdata;
			}
		}


		/// <summary>
		/// Uses the two-argument GetBuilders, so the builders here receive only the transaction and
		/// the target environment.
		/// </summary>
		public IEnumerable<FormdataDefinition> CreateFormdata(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			var builders = GetBuilders(transaction, targetEnvironment);

			foreach (var builder in builders)
			{
				var formdata = builder.Build();
				if (formdata != null)
					yield return formdata;
			}
		}

		/// <summary>
		/// For each data submission activity, yields a name-only definition if it is a signing
		/// activity. It then yields one legacy definition for each data collection whose receipt is
		/// PdfMapping with Custom generation. Data collections without receipt export info are
		/// skipped. Since this is an iterator, an unsupported receipt type throws only when
		/// enumeration reaches it, after earlier definitions have already been handed out.
		/// </summary>
		public IEnumerable<FormdataDefinition> CreateExportConnectorFormdata(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			foreach (var activity in transaction.GetDataSubmittionActivities())
			{
				// The test is on the concrete SigningActivity type. The definition gets only the
				// receipt export name and no content.
				if (activity is SigningActivity)
				{
					FormdataDefinition formdata = new FormdataDefinition();
					formdata.Name = activity.ReceiptExportName;
					yield return formdata;
				}

				// The foreach casts each item to DataCollectionActivityBase, so an item of another
				// type throws InvalidCastException.
				foreach (DataCollectionActivityBase dataCollection in activity.DataCollectionActivities)
				{
					if (dataCollection.ReceiptExportDataInfo != null)
					{
						switch (dataCollection.ReceiptExportDataInfo.Type)
						{
							case ReceiptExportDataInformation.ReceiptExportType.PdfMerge: // Pdf merge Receipts are generated as a part of the Preview merge
								break;

							case ReceiptExportDataInformation.ReceiptExportType.PdfMapping:
								// Only Custom generation produces output. Any other option reaches
								// the break and yields nothing for this data collection.
								if (dataCollection.AutoGenerateReceipt == DataCollectionActivityGenerateReceiptOptions.Custom)
								{
									LegacyFormdataFormdataBuilder builder = new LegacyFormdataFormdataBuilder();
									var formdata = builder.Build(dataCollection, targetEnvironment, versionProvider);
									yield return formdata;
									// Moves on to the next data collection. The break below has
									// the same effect on the other path.
									continue;
								}
								break;
							// Any type other than PdfMerge and PdfMapping ends the whole
							// enumeration with an exception.
							default:
								throw new System.Exception("Receipt " + dataCollection.ReceiptExportName + " is of type " + dataCollection.ReceiptExportDataInfo.Type
									+ ", and only types Xslt and PdfMapping are supported in the Export Connector.");
						}
					}
				}
			}
			yield break;
		}

        /// <summary>
        /// Virtual so a subclass can supply a different builder set. The returned order decides the
        /// order of the yielded definitions.
        /// </summary>
        internal virtual List<FormdataBuilder> GetBuilders(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment)
		{
			return new List<FormdataBuilder>
			{
				new TransactionSingleSchemaExportFormdataBuilder(transaction, targetEnvironment)
				, new TransactionOioAssemblerFormDataBuilder(transaction, targetEnvironment)
			};
		}

		/// <summary>
		/// Same builders in the same order as the IDataSubmitActivity overload, so both kinds of
		/// activity give definitions in the same sequence.
		/// </summary>
		internal virtual List<FormdataBuilder> GetBuilders(ISigningActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			return new List<FormdataBuilder>
			{
				new DataSubmittionActivitySingleSchemaExportFormdataBuilder(activity, targetEnvironment)
				, new DataSubmittionActivityOioAssemblerFormDataBuilder(activity, targetEnvironment)
				, new ReceiptMergeFormdataBuilder(activity)

				, new SigndataFormdataBuilder(activity, targetEnvironment, versionProvider) 

				// AggregateFormdataBuilders are used when generating Mapping outputs that outputs.. well, an aggregate for the transaction. Need to be last.
				, new AggregateFormdataBuilder(activity)
			};
		}

		internal virtual List<FormdataBuilder> GetBuilders(IInfoPathActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			return new List<FormdataBuilder>
			{
				new SchemaExportFormdataBuilder<IInfoPathActivity>(activity, targetEnvironment, versionProvider)
				, new InfoPathReceiptFormdataBuilder(activity, versionProvider)
			};
        }
		
        /// <summary>
        /// Uses the IDataCollectionActivity form of the schema export builder with an extra false
        /// argument, unlike the InfoPath overload.
        /// </summary>
        internal virtual List<FormdataBuilder> GetBuilders(ICustomInterviewActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			return new List<FormdataBuilder>
			{
				new SchemaExportFormdataBuilder<IDataCollectionActivity>(activity, targetEnvironment, versionProvider, false)
				, new QuestionnaireReceiptFormdataBuilder(activity, targetEnvironment, versionProvider)
			};
        }

        internal virtual List<FormdataBuilder> GetBuilders(IDataSubmitActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			return new List<FormdataBuilder>
			{
				new DataSubmittionActivitySingleSchemaExportFormdataBuilder(activity, targetEnvironment)
				, new DataSubmittionActivityOioAssemblerFormDataBuilder(activity, targetEnvironment)
				, new ReceiptMergeFormdataBuilder(activity)

				, new SigndataFormdataBuilder(activity, targetEnvironment, versionProvider) 

				// AggregateFormdataBuilders are used when generating Mapping outputs that outputs.. well, an aggregate for the transaction. Need to be last.
				, new AggregateFormdataBuilder(activity)
			};
        }
    }
}
