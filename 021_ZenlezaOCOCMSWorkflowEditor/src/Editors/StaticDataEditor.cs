/*
 * User control that shows a StaticDataUIModel's key/value items in a DataGrid and lets the user
 * add and remove them. Assigning Model subscribes to the model's ItemsChanged event and binds the
 * grid to a fresh array from ToArray. Each later change event rebinds the grid the same way. The
 * table style, with its two undo-aware text columns, is built once, for the first non-null model.
 * The Add and Remove buttons, the Delete key and mouse-up on the grid are the entry points, and
 * each one calls into the model.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Zenleza.OC.OCMS.Localization;
	using Zenleza.OC.OCMS.WorkflowEditor.Util;
    using Zenleza.OC.OCMS.WorkflowEditor.Components;
	
	public class StaticDataEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.ComponentModel.Container components = null;

        private StaticDataUIModel model;
        private DataGridTableStyle gridStyle;

        #region Designer code
		private void InitializeComponent()
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.removeButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(336, 216);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseUp);
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.removeButton);
			this.bottomPanel.Controls.Add(this.addButton);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 216);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(336, 40);
			this.bottomPanel.TabIndex = 1;
			// 
			// removeButton
			// 
			this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.removeButton.Enabled = false;
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(248, 8);
			this.removeButton.Name = "removeButton";
			this.removeButton.TabIndex = 1;
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// addButton
			// 
			this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(160, 8);
			this.addButton.Name = "addButton";
			this.addButton.TabIndex = 0;
			this.addButton.Text = "Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// StaticDataEditor
			// 
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.bottomPanel);
			this.Name = "StaticDataEditor";
			this.Size = new System.Drawing.Size(336, 256);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
        #region Dispose code
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                // The model's event holds a delegate to this control, and detaching it keeps a
                // disposed control from being called on later changes.
                if ( model != null )
                {
                    model.ItemsChanged -= new EventHandler( model_ItemsChanged );
                }
			}
			base.Dispose( disposing );
		}
        #endregion

		public StaticDataEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


        #region Data Handling code
        public StaticDataUIModel Model
        {
            get
            {
                return model;
            }

            set
            {
                // Setting the same model again does nothing, so it is neither subscribed twice nor
                // rebound.
                if ( model == value )
                {
                    return;
                }

                if ( model != null )
                {
                    model.ItemsChanged -= new EventHandler( model_ItemsChanged );
                }

                model = value;

                if ( model != null )
                {
                    model.ItemsChanged += new EventHandler( model_ItemsChanged );
                }

                // This also runs for null, which clears the grid.
                DisplayData( model );
            }
        }

        private void DisplayData( StaticDataUIModel data )
        {
            // StyleGrid returns without creating a style when data is null, so gridStyle stays
            // null and styling is tried again on the next non-null model.
            if ( gridStyle == null )
            {
                StyleGrid( data );
            }

            if ( data == null )
            {
                EmptyView();
                return;
            }

            // The grid is bound to a snapshot array, not to the model, so it shows new items only
            // when another call reaches this line.
            dataGrid1.SetDataBinding( data.ToArray(), string.Empty );
        }

        #region Grid Styling
        private void StyleGrid( StaticDataUIModel data )
        {
            if ( data == null )
            {
                return;
            }

            gridStyle = ControlDefaults.GetDefaultDataGridTableStyle();
            gridStyle.AllowSorting = false;
            // DataGrid applies a table style only when its mapping name matches the bound list,
            // and for an array that is the array type's name.
            gridStyle.MappingName = "StaticDataItem[]";

            // Both columns are built with the command stack of the model field, not of the data
            // argument.
            UndoRedoDataGridTextBoxColumn keyColumnStyle = new UndoRedoDataGridTextBoxColumn( model.CmdStack );
            keyColumnStyle.HeaderText = ResourceFacade.Instance.GetString( "WorkflowEditor.StaticData.KeyName" );
            keyColumnStyle.MappingName = "Key";
            gridStyle.GridColumnStyles.Add( keyColumnStyle );

            UndoRedoDataGridTextBoxColumn valueColumnStyle = new UndoRedoDataGridTextBoxColumn( model.CmdStack );
            valueColumnStyle.HeaderText = ResourceFacade.Instance.GetString( "WorkflowEditor.StaticData.ValueName" );
            valueColumnStyle.MappingName = "Value";
            gridStyle.GridColumnStyles.Add( valueColumnStyle );

            int newWidth;
            foreach ( DataGridColumnStyle style in gridStyle.GridColumnStyles )
            {
                // Each column is as wide as its header text plus 10 pixels, with a minimum of 50.
                // A header measuring 23.2 gives 24 + 10 = 34, which is raised to 50. A header
                // measuring 71.4 gives 72 + 10 = 82.
                newWidth = GetHeaderTextWidth( style ) + 10;
                //If less, set to default. 
                style.Width = newWidth >= 50 ? newWidth : 50;
            }

            dataGrid1.TableStyles.Add( gridStyle );
        }

        private int GetHeaderTextWidth( DataGridColumnStyle style )
        {
            Graphics g = this.CreateGraphics();
            Font f = style.DataGridTableStyle.HeaderFont;
            // When the table style has no header font, the grid's own header font is used for
            // measuring.
            if ( f == null )
            {
                f = style.DataGridTableStyle.DataGrid.HeaderFont;
            }
            return ( int ) Math.Ceiling( g.MeasureString( style.HeaderText, f ).Width );
        }
        #endregion

        private void EmptyView()
        {
            dataGrid1.DataSource = null;
        }

        private void AddKeyValuePair()
        {
            // Requires Model to be set.
            model.AddNew();
        }

        private void RemoveSelectedRows()
        {
            int[] selectedRows = GetDataGridSelectedRows( dataGrid1 );
            ArrayList keyNames = new ArrayList();

            foreach ( int row in selectedRows )
            {
                // Column 0 is the Key column, so rows are removed by key name, not by row index.
                keyNames.Add( dataGrid1[row, 0] as string );
            }

            model.RemoveRange( keyNames.ToArray( typeof( string ) ) as string[] );
        }

        private void SetRemoveButtonEnabled()
        {
            // Remove is enabled only when the current row is also selected. This is re-evaluated
            // only on mouse-up. Mono's grid keeps CurrentRowIndex 0 when the list is empty.
            removeButton.Enabled = dataGrid1.CurrentRowIndex >= 0 && dataGrid1.CurrentRowIndex < model.ToArray().Length && dataGrid1.IsSelected( dataGrid1.CurrentRowIndex );
        }

        private int[] GetDataGridSelectedRows( DataGrid grid )
        {
            // Every bound row is scanned, including rows scrolled out of view.
            ICollection boundRows = grid.DataSource as ICollection;
            int rowCount = boundRows != null ? boundRows.Count : 0;
            ArrayList selectedRows = new ArrayList();

            for ( int i = 0; i < rowCount; i++ )
            {
                if ( grid.IsSelected( i ) )
                {
                    selectedRows.Add( i );
                }
            }

            if ( selectedRows.Count > 0 )
            {
                return ( int[] ) selectedRows.ToArray( typeof( int ) );
            }
            else
            {
                return new int[0];
            }
        }
        #endregion

        #region Button and event handlers
        private void addButton_Click( object sender, EventArgs e )
        {
            AddKeyValuePair();
        }

        private void removeButton_Click( object sender, EventArgs e )
        {
            RemoveSelectedRows();
        }

        private void dataGrid1_KeyUp( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Delete )
            {
                RemoveSelectedRows();
            }
        }

        /// <summary>
        /// Delete with rows selected is taken before the grid sees it: Mono's DataGrid otherwise
        /// removes the selected rows from the bound array itself, which throws, and hands KeyUp to
        /// its edit box.
        /// </summary>
        protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
        {
            if ( keyData == Keys.Delete && dataGrid1.ContainsFocus && GetDataGridSelectedRows( dataGrid1 ).Length > 0 )
            {
                // Delete runs the same removal as the KeyUp handler, and returning true keeps the
                // grid from processing the key.
                dataGrid1_KeyUp( dataGrid1, new KeyEventArgs( keyData ) );
                return true;
            }
            return base.ProcessCmdKey( ref msg, keyData );
        }

        private void dataGrid1_MouseUp( object sender, MouseEventArgs e )
        {
            SetRemoveButtonEnabled();
        }

        private void model_ItemsChanged( object sender, EventArgs e )
        {
            // A sender that is not a StaticDataUIModel becomes null here and empties the grid.
            DisplayData( sender as StaticDataUIModel );
        }
        #endregion

    }
}
