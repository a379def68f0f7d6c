/*
 * Loads the enumeration definitions from Enums.xml into a typed data set once, when the singleton
 * is first used, and hands out the items of one named enumeration sorted by item name. The
 * localized variant looks for a resource set named after the enumeration. Where that set holds a
 * string for an item name, it returns a copy of the row carrying the translated name.
 */
using System;
using System.Resources;
using System.IO;

using Zenleza.OC.OCMS.InterviewEditor.Configuration;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	public class EnumerationFacade
	{
		public static readonly EnumerationFacade Instance = new EnumerationFacade();

		private Enumerations _enums = new Enumerations();

		private EnumerationFacade()
		{
			// The XML file is found beside the assembly that holds InterviewEditorPlugin, not in
			// the startup folder.
			string assemblyDir = Path.GetDirectoryName( typeof ( InterviewEditorPlugin ).Assembly.Location );
			string enumsXml = Path.Combine( assemblyDir,@"Enums.xml" );
			_enums.ReadXml( enumsXml );
		}

		public Enumerations.EnumItemRow[] GetItems( string enumname )
		{
			return _GetItems( enumname, false );
		}

		public Enumerations.EnumItemRow[] GetLocalizedItems( string enumname )
		{
			return _GetItems( enumname, true );
		}

		private Enumerations.EnumItemRow[] _GetItems( string enumname,  bool localized )
		{
			ResourceManager rm = null;
			if( localized )
			{
				rm = ResourceFacade.Instance.GetResourceManager( "EnumerationFacade." + enumname );
				// If there is no resource set for this enumeration, the method falls back to the
				// stored names.
				if( rm == null )
				{
					localized = false;
				}
			}

			// Quotes are doubled so the name stays one string literal in the filter, for example
			// a'b becomes 'a''b'; a null name is treated as empty.
			string escapedName = ( enumname ?? string.Empty ).Replace( "'", "''" );
			// Rows are sorted by their stored names, so localized results keep the untranslated
			// order.
			System.Data.DataRow[] allitems = _enums.EnumItem.Select( "EnumName = '" + escapedName + @"'",  "ItemName" );

			Enumerations.EnumItemRow[] items = new Enumerations.EnumItemRow[ allitems.Length ];
			for( int i = 0; i < allitems.Length; i++ )
			{
				items[ i ] = (Enumerations.EnumItemRow)allitems[ i ];
				if( localized )
				{
					string locItem = rm.GetString( items[ i ].ItemName );
					// An item that has no resource string keeps the shared original row.
					if( locItem != null )
					{
						// The localized name goes on a detached copy, so the shared cached row
						// keeps its original ItemName for later calls.
						Enumerations.EnumItemRow copy = (Enumerations.EnumItemRow)_enums.EnumItem.NewRow();
						copy.ItemArray = items[ i ].ItemArray;
						copy.ItemName = locItem;
						items[ i ] = copy;
					}
				}
			}
			return items;
		}
	}
}
