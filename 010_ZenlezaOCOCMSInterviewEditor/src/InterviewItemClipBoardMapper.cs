/*
 * Puts node collections on the Windows clipboard through serialization. SerializedData bundles the
 * nodes with their cut-or-copy operation, so that both travel as one byte array under
 * InterviewMapperBase.Format. StoreData serializes and publishes that array, and InternalPaste
 * reads and deserializes it again, returning null when the format is absent.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;


namespace Zenleza.OC.OCMS.InterviewEditor
{

    /// <summary>
    /// Must stay serializable, because instances of it are passed to the formatter as the clipboard
    /// payload.
    /// </summary>
    [Serializable]
    public class SerializedData
    {
        public SerializedData(NodeCollection nodes, CopyCutOperation operation)
        {
            this._nodes = nodes;
            this._operation = operation;
        }

        private NodeCollection _nodes;

        public NodeCollection Nodes
        {
            get { return this._nodes; }
        }
        private CopyCutOperation _operation;

        public CopyCutOperation Operation
        {
            get { return this._operation; }
        }
    }

	/// <summary>
	/// Mapper to clipboard functionality based on Serialization. Make sure that objects to
	/// be placed on clipboard is decorated with the <see cref="SerializableAttribute"/>.
	/// </summary>
    public class InterviewItemClipBoardMapper : InterviewMapperBase
    {
        /// <summary>
        /// The <see cref="System.Runtime.Serialization.IFormatter"/> to use.
        /// </summary>
        private System.Runtime.Serialization.IFormatter formatter;

        /// <summary>
        /// Copies specified objects to Clipboard object.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="operation"></param>
        public override void StoreData(NodeCollection nodes, CopyCutOperation operation)
        {
            // The formatter is created lazily on first use and reused afterwards, in both
            // StoreData and InternalPaste.
            if (formatter == null)
            {
                formatter = NodeSerializer.CreateFormatter();
            }

            MemoryStream stream = new MemoryStream();
            this.formatter.Serialize(stream, new SerializedData(nodes, operation));

            // The payload is stored as raw bytes under the shared Format name, which InternalPaste
            // later reads back as byte[]. The false passed to SetDataObject below means the data
            // is not kept on the clipboard after the application exits.
            DataObject dataObject = new DataObject(InterviewEditor.InterviewMapperBase.Format, stream.GetBuffer());

            // Copy the object onto the Clipboard.
            Clipboard.SetDataObject(dataObject, false);
        }

        /// <summary>
        /// Retrieves interview item from Clipboard object.
        /// </summary>
        /// <returns></returns>
        protected override NodeCollection InternalPaste(out CopyCutOperation operation)
        {
            if (this.formatter == null)
            {
                this.formatter = NodeSerializer.CreateFormatter();
            }

            try
            {
                // Get the serialized nodes from the Clipboard (Mono holds no data object while
                // the clipboard is empty).
                byte[] o = (byte[])Clipboard.GetData(Format);

                // If the serialized nodes exist,
                if (o != null)
                {
                    // Deserialize the stored data.
                    MemoryStream stream = new MemoryStream(o);

                    // The cast assumes that the bytes were written by StoreData with a compatible
                    // formatter.
                    SerializedData data = (SerializedData)this.formatter.Deserialize(stream);
                    operation = data.Operation;
                    // return it to caller.
                    return data.Nodes;
                }
                else
                {
                    // No data stored on the Clipboard.
                    operation = CopyCutOperation.Copy;
                    // Null here makes the base GetData throw NotSupportedException, and it makes
                    // CanCopyOnto and CanCutOnto return false.
                    return null;
                }
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                // Clipboard errors, such as an ExternalException when the clipboard cannot be
                // opened or a ThreadStateException when it is used outside an STA thread,
                // propagate to the caller.
                throw ex;
            }
            catch (System.Threading.ThreadStateException ex)
            {
                throw ex;
            }
            catch
            {
                throw;
            }
        }
    }
}
