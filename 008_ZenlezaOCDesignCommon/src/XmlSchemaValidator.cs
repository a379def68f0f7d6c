/*
 * Validates XML text against an XSD schema set and collects every validation message instead of
 * stopping at the first. Schemas come from a file or a string, where each load replaces the whole
 * set, or are assigned directly. ValidateXML then parses the text to the end with a validating
 * reader. A handler records failures into per-instance state, which is read back through
 * ErrorMessage.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Schema;

namespace Zenleza.OC.Design.Common {
	public class XmlSchemaValidator {
		private readonly XmlNamespaceManager _nsMgr = new (new NameTable());

		public XmlSchemaValidator( string schemaLocation, string targetNamespace ) {
			LoadSchemasFromLocation( schemaLocation, targetNamespace );
		}

		public XmlSchemaValidator() { }

		public XmlSchemaSet Schemas { get; set; }

		public XmlNamespaceManager NamespaceManager { get { return _nsMgr; } }

		protected StringBuilder _errorMsgBuilder;
		protected bool _isValid;

		public string ErrorMessage => _errorMsgBuilder.ToString();

		private void privateLoadSchemasFromLocation( string schemaLocation, string targetNamespace ) {
			XmlSchemaSet xsdschemas = new ();
			XmlTextReader xmlschema = null;
			try {
				xmlschema = new ( schemaLocation );
				// A null resolver keeps external entities and DTDs referenced by the schema
				// document from being fetched while it is read.
				xmlschema.XmlResolver = null;
				xsdschemas.Add( targetNamespace, xmlschema );
			} finally {
				xmlschema?.Close();
			}

			Schemas = xsdschemas;
		}

		private void privateLoadSchemasFromString( string schemaXml, string targetNamespace ) {
			XmlSchemaSet xsdschemas = new ();
			XmlTextReader xmlschema = null;
			try {
				xmlschema = new ( new StringReader( schemaXml ) );
				xmlschema.XmlResolver = null;
				xsdschemas.Add( targetNamespace, xmlschema );
			} finally {
				xmlschema?.Close();
			}

			Schemas = xsdschemas;
		}

		public virtual void LoadSchemasFromLocation( string schemaLocation, string targetNamespace ) {
			privateLoadSchemasFromLocation( schemaLocation, targetNamespace );
		}

		public virtual void LoadSchemasFromString( string schemaXml, string targetNamespace ) {
			privateLoadSchemasFromString( schemaXml, targetNamespace );
		}

		// Return true if the XML string is valid against the schema.
		public virtual bool ValidateXML( string xml ) {
			if( xml == null ) {
				throw new ArgumentNullException( "xml" );
			}

			if( Schemas == null ) {
				throw new InvalidOperationException( "Cannot call ValidateXml without first setting Schemas property." );
			}

			// Reset the message each time this is used
			_isValid = true;
			_errorMsgBuilder = new ();

			// Prefixes registered in NamespaceManager before the call can be used in the XML
			// without their own declaration.
			var parser = new XmlParserContext( null, NamespaceManager, null, XmlSpace.None );

			var settings = new XmlReaderSettings();
			settings.Schemas.Add( Schemas );
			settings.ValidationEventHandler += SchemaValidationHandler;
			settings.ValidationType = ValidationType.Schema;

			using( var strReader = new StringReader( xml ) )  {
				using( var xmlReader = XmlReader.Create( strReader, settings, parser ) ) {
					// Reading to the end drives validation; malformed XML throws XmlException
					// instead of being reported through the handler.
					while( xmlReader.Read() ) {
						// Just parse it.
					}
				}
			}

			return _isValid;
		}

		private void SchemaValidationHandler( object sender, ValidationEventArgs args ) {
			_isValid = false;
			// Messages are joined with newlines: two errors give the first, a newline, then the
			// second, with no trailing newline.
			if( _errorMsgBuilder.Length == 0 ) {
				_errorMsgBuilder.Append( args.Message );
			} else {
				_errorMsgBuilder.Append( Environment.NewLine + args.Message );
			}
		}
	}
}
