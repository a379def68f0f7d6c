/*
 * Validates XML fragments that lack a single root by wrapping them in a named element before the
 * base schema check, so the wrapper is validated like any other element.
 */
using System;
using System.Text;
using Zenleza.OC.Design.Common;

namespace Zenleza.Xml {
	public class RootlessXmlSchemaValidator : XmlSchemaValidator {
		public RootlessXmlSchemaValidator( string rootElementName ) {
			if( rootElementName == null ) {
				throw new ArgumentNullException( "rootElementName" );
			}

			_wrapperElementName = rootElementName;
		}

		public RootlessXmlSchemaValidator( string rootElementName, string schemaLocation, string targetNamespace )
			: base( schemaLocation, targetNamespace ) {
			if( rootElementName == null ) throw new ArgumentNullException( "rootElementName" );
			_wrapperElementName = rootElementName;
		}

		public override bool ValidateXML( string xml ) {
			// Build the wrapper element around this, and then validate it

			var xmlBuilder = new StringBuilder();
			// With the name items and the text <a/><b/>, the validated document is
			// <items><a/><b/></items>; a null xml appends nothing and yields an empty wrapper
			// instead of reaching the base null check.
			xmlBuilder.Append( "<" );
			xmlBuilder.Append( _wrapperElementName );
			xmlBuilder.Append( ">" );

			xmlBuilder.Append( xml );

			xmlBuilder.Append( "</" );
			xmlBuilder.Append( _wrapperElementName );
			xmlBuilder.Append( ">" );

			return base.ValidateXML( xmlBuilder.ToString() );
		}

		private readonly string _wrapperElementName;
	}
}
