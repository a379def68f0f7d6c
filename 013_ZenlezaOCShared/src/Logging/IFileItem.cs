/*
 * Describes a log file as raw bytes with a file name and text encoding, a definition that carries
 * the MIME type and extension, and a metadata collection. Only MetaData is get-only; every other
 * member can be set. Readonly is a plain settable flag, and enforcing it is left to
 * implementations.
 */
namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Describes a log file
	/// </summary>
	public interface IFileItem
	{
		/// <summary>
		/// Returns the filename more precisly its the filedefinition.
		/// </summary>
		IFileDefinition FileDefinition
		{
			get;
			set;
		}

		/// <summary>
		/// The file data belonging to the file for instance photos or flat files.
		/// </summary>
		byte[] FileData
		{
			get;
			set;
		}
		/// <summary>
		/// FileName is kept apart from FileDefinition, which holds only the MIME type and the file
		/// extension.
		/// </summary>
		string FileName
		{
			get;
			set;
		}

		/// <summary>
		/// The content order of the file
		/// </summary>
		System.Text.Encoding FileEncoding
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the MetadataItemCollection.
		/// </summary>
		MetadataItemCollection MetaData { get; }

		/// <summary>
		/// Represents if the collection is read only.
		/// <pre>No defult implementation</pre>
		/// </summary>
		bool Readonly { get; set; }
	}

	public interface IFileDefinition
	{
		/// <summary>
		/// The mimetype, for instance "text/plain", "image/*" etc.
		/// <pre>No defult implementation</pre>
		/// </summary>
		string MimeType { get; set; }

		/// <summary>
		/// The file extension nessesary for download
		/// <pre>No defult implementation</pre>
		/// </summary>
		string FileExtension { get; set; }
	}
}
