/*
 * Copies a project purpose and pastes it into a project as a new purpose. Copy keeps only a
 * reference in the one shared instance and writes nothing to the system clipboard. Paste writes
 * that purpose to XML at paste time and loads it into the target, so changes made to it after
 * copying are carried over.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.Localization;
using System.Xml;
using Zenleza.OC.Core.Builders;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    internal sealed class PurposeClipBoardMapper : IClipBoardMapper
    {
        #region Singleton code

        public static readonly PurposeClipBoardMapper Instance = new PurposeClipBoardMapper();
		
        #endregion

        #region Fields

        private Purpose _purpose;
		
        #endregion
        
        #region Constructor
		
        private PurposeClipBoardMapper() { }
        
        #endregion
        
        #region OldCode
        private static XmlDocument createEmptyClone()
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateElement("root");
            doc.AppendChild(root);
            return doc;
        }
        #endregion

        #region Methods for IClipBoardMapper

        /// <summary>
        /// Only a Purpose is accepted; anything else throws before the stored reference changes.
        /// </summary>
        public void Copy(object obj)
        {
            if (!(obj is Purpose))
            {
				throw new NotSupportedException(ResourceFacade.Instance.GetMessage("err_msg_mapper_only_copies_purposes"));
            }
            _purpose = (Purpose)obj;
            
        }

        public object Paste(object target)
        {
			if (!(target is Project))
            {
				throw new NotSupportedException(ResourceFacade.Instance.GetMessage("err_msg_mapper_only_paste_into_project"));
            }
            XmlProjectReader loader = new XmlProjectReader();
            XmlProjectWriter writer = new XmlProjectWriter();
            XmlDocument doc = createEmptyClone();
            // Writing to a fresh document and loading the node under the target builds a new
            // purpose from the stored one.
            XmlNode node = writer.SavePurpose(_purpose, doc.DocumentElement);
            return loader.LoadPurpose((Project)target, node);
        }

        public bool CanPaste(object target)
        {
            return _purpose != null && target is Project;
        }

        public bool HasData
        {
            get { return !(_purpose == null); }
        }
        #endregion
    }
}
