namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
	/// <summary>
	/// Represents a signing applet.
	/// </summary>
	public interface ISignAppletElement : IElement, Layout.ILayoutable
	{

		/// <summary>
		/// Variable to send/recieve receiptId from the signing applet.
		/// 
		/// Receipt id is a unique id that identifies the document signer.
		/// </summary>
		string ReceiptIdVariableName { get; set; }

		/// <summary>
		/// Variable to send/recieve collection id.
		/// 
		/// Collection id is the internal OIS signing service / document id.
		/// </summary>
		string CollectionIDVariableName { get; set; }

		/// <summary>
		/// Variable to send/recieve signed file.
		/// </summary>
		string SignExportName { get; set; }

		/// <summary>
		/// Variable to send/recieve appletType from the signing applet.
		/// </summary>
		string AppletTypeVariableName { get; set; }

		/// <summary>
		/// Variable to transfer transaction id to the signing applet.
		/// </summary>
		string TransactionIdVariableName { get; set; }

		/// <summary>
		/// Variable to transfer sign id to the signing applet.
		/// </summary>
		string SignIdVariableName { get; set; }

		/// <summary>
		/// Variable to send/recieve which action has been executed.
		/// </summary>
		string CommandVariableName { get; set; }

		/// <summary>
		/// Variable to send/recieve the oioxml file.
		/// </summary>
		string OIOXMLExportName { get; set; }

		/// <summary>
		/// Variable to send/recieve the signingValidationId file.
		/// </summary>
		string SigningValidationIdVariableName { get; set; }

		/// <summary>
		/// Variable that holds the name of the signed file export.
		/// </summary>
		string SignExportNameVariableName { get; set; }

		/// <summary>
		/// Variable that holds the name of the oioxml file export.
		/// </summary>
		string OIOXMLExportNameVariableName { get; set; }
	}
}
