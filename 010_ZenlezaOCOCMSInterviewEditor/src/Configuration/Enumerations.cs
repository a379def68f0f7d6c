/*
 * Typed DataSet holding a single EnumItem table whose rows pair a list name with an item's display
 * name and value, all as strings. Rows are added through AddEnumItemRow and read through the
 * indexer, through foreach or through the row properties. The table's overrides make every row an
 * EnumItemRow, so those casts hold.
 */
using System;
using System.Collections;
using System.Data;

namespace Zenleza.OC.OCMS.InterviewEditor.Configuration
{
    /// <summary>
    /// The named lists of choices read from Enums.xml beside the plug-in.
    /// </summary>
    public class Enumerations : DataSet
    {
        private readonly EnumItemDataTable _tableEnumItem;

        public Enumerations()
        {
            // DataSetName and the EnumItem table name become the root and row element names in the
            // set's XML form.
            DataSetName = "Enumerations";
            _tableEnumItem = new EnumItemDataTable();
            Tables.Add(_tableEnumItem);
        }

        public EnumItemDataTable EnumItem
        {
            get { return _tableEnumItem; }
        }

        /// <summary>
        /// Holds one item of a named list of choices per row: the list's name, the item's display name and its value.
        /// </summary>
        public class EnumItemDataTable : DataTable, IEnumerable
        {
            public EnumItemDataTable()
                : base("EnumItem")
            {
                Columns.Add("EnumName", typeof(string));
                Columns.Add("ItemName", typeof(string));
                Columns.Add("ItemValue", typeof(string));
            }

            public EnumItemRow this[int index]
            {
                get { return (EnumItemRow)Rows[index]; }
            }

            public EnumItemRow AddEnumItemRow(string enumName, string itemName, string itemValue)
            {
                EnumItemRow row = (EnumItemRow)NewRow();
                // Values follow the column order: list name, item name, item value.
                row.ItemArray = new object[] { enumName, itemName, itemValue };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                // Yields the raw rows, which are EnumItemRow instances, so foreach can name
                // EnumItemRow as its type.
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(EnumItemRow);
            }

            /// <summary>
            /// NewRow and loaded rows both come through here, which is what lets the indexer and
            /// AddEnumItemRow cast to EnumItemRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new EnumItemRow(builder);
            }
        }

        public class EnumItemRow : DataRow
        {
            internal EnumItemRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string EnumName
            {
                // A missing value is DBNull and makes these casts throw InvalidCastException; no
                // IsNull helper is offered for these columns.
                get { return (string)this["EnumName"]; }
                set { this["EnumName"] = value; }
            }

            public string ItemName
            {
                get { return (string)this["ItemName"]; }
                set { this["ItemName"] = value; }
            }

            public string ItemValue
            {
                get { return (string)this["ItemValue"]; }
                set { this["ItemValue"] = value; }
            }
        }
    }
}
