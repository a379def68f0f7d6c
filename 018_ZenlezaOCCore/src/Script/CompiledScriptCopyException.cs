using System;
using System.Runtime.Serialization;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
	/// <summary>
	/// Indicates an error caused by A failure on the script compiler to copy the compiled assembly from
	/// temporary location to script assembly repository.
	/// </summary>
	[Serializable]
	public class CompiledScriptCopyException : Exception
	{
		/// <summary>
		/// Both paths are set only by the public constructors. They let handlers report which copy
		/// failed.
		/// </summary>
		private string destinationFile;
		private string temporaryFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledScriptCopyException"/> class.
        /// </summary>
        /// <param name="temporaryFile">The temporary file.</param>
        /// <param name="destinationFile">The destination file.</param>
		public CompiledScriptCopyException(string temporaryFile, string destinationFile)
			: this(temporaryFile, destinationFile, null)
		{}

        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledScriptCopyException"/> class.
        /// </summary>
        /// <param name="temporaryFile">The temporary file.</param>
        /// <param name="destinationFile">The destination file.</param>
        /// <param name="msg">The MSG.</param>
		public CompiledScriptCopyException(string temporaryFile, string destinationFile, string msg)
			: this(temporaryFile, destinationFile, msg, null)
		{}

        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledScriptCopyException"/> class.
        /// </summary>
        /// <param name="temporaryFile">The temporary file.</param>
        /// <param name="destinationFile">The destination file.</param>
        /// <param name="msg">The MSG.</param>
        /// <param name="inner">The inner.</param>
		public CompiledScriptCopyException(string temporaryFile, string destinationFile, string msg, Exception inner) : base(msg, inner)
		{
			// Paths are stored as given and may be null. A null msg makes Exception use its
			// default message.
			this.temporaryFile = temporaryFile;
			this.destinationFile = destinationFile;
		}

		#region Serializable

		/// <summary>
		/// Initializes a new instance of the <see cref="CompiledScriptCopyException"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		protected CompiledScriptCopyException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}

		#endregion

        /// <summary>
        /// Gets the temporary file.
        /// </summary>
        /// <value>The temporary file.</value>
		public string TemporaryFile
		{
			get { return temporaryFile; }
		}

        /// <summary>
        /// Gets the destination file.
        /// </summary>
        /// <value>The destination file.</value>
		public string DestinationFile
		{
			get { return destinationFile; }
		}
	}
}
