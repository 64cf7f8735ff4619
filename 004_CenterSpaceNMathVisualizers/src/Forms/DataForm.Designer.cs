namespace CenterSpace.NMath.Visualizers.Forms {

/// <summary>
/// Summary description for DataForm.
/// </summary>
partial class DataForm
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;

	private CenterSpace.NMath.Visualizers.Forms.NMathDataGridView dataGrid;
	private System.Windows.Forms.CheckBox checkBoxZeros;
	private System.Windows.Forms.Label labelZeros;
	private System.Windows.Forms.Button buttonFile;
	private System.Windows.Forms.Button buttonClipboard;
	private System.Windows.Forms.ComboBox comboBoxNumericFormat;
	private System.Windows.Forms.Label labelNumericFormat;
	private System.Windows.Forms.Label labelIntegerFormat;
	private System.Windows.Forms.ComboBox comboBoxIntegerFormat;
	private System.Windows.Forms.Label labelDateTimeFormat;
	private System.Windows.Forms.ComboBox comboBoxDateTimeFormat;

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof(DataForm) );
    this.checkBoxZeros = new System.Windows.Forms.CheckBox();
    this.labelZeros = new System.Windows.Forms.Label();
    this.buttonFile = new System.Windows.Forms.Button();
    this.buttonClipboard = new System.Windows.Forms.Button();
    this.comboBoxNumericFormat = new System.Windows.Forms.ComboBox();
    this.labelNumericFormat = new System.Windows.Forms.Label();
    this.labelIntegerFormat = new System.Windows.Forms.Label();
    this.comboBoxIntegerFormat = new System.Windows.Forms.ComboBox();
    this.dataGrid = new CenterSpace.NMath.Visualizers.Forms.NMathDataGridView();
    this.labelDateTimeFormat = new System.Windows.Forms.Label();
    this.comboBoxDateTimeFormat = new System.Windows.Forms.ComboBox();
    ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
    this.SuspendLayout();
    // 
    // checkBoxZeros
    // 
    this.checkBoxZeros.AutoSize = true;
    this.checkBoxZeros.Location = new System.Drawing.Point( 93, 13 );
    this.checkBoxZeros.Name = "checkBoxZeros";
    this.checkBoxZeros.Size = new System.Drawing.Size( 15, 14 );
    this.checkBoxZeros.TabIndex = 4;
    this.checkBoxZeros.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
    this.checkBoxZeros.UseVisualStyleBackColor = true;
    this.checkBoxZeros.CheckedChanged += new System.EventHandler(this.checkBoxZeros_CheckedChanged);
    // 
    // labelZeros
    // 
    this.labelZeros.AutoSize = true;
    this.labelZeros.Location = new System.Drawing.Point( 10, 12 );
    this.labelZeros.Name = "labelZeros";
    this.labelZeros.Size = new System.Drawing.Size( 70, 13 );
    this.labelZeros.TabIndex = 5;
    this.labelZeros.Text = "Show Zeros?";
    // 
    // buttonFile
    // 
    this.buttonFile.Location = new System.Drawing.Point( 853, 7 );
    this.buttonFile.Name = "buttonFile";
    this.buttonFile.Size = new System.Drawing.Size( 103, 23 );
    this.buttonFile.TabIndex = 8;
    this.buttonFile.Text = "CSV -> File";
    this.buttonFile.UseVisualStyleBackColor = true;
    this.buttonFile.Click += new System.EventHandler(this.buttonFile_Click);
    // 
    // buttonClipboard
    // 
    this.buttonClipboard.Location = new System.Drawing.Point( 969, 6 );
    this.buttonClipboard.Name = "buttonClipboard";
    this.buttonClipboard.Size = new System.Drawing.Size( 118, 23 );
    this.buttonClipboard.TabIndex = 9;
    this.buttonClipboard.Text = "CSV -> Clipboard";
    this.buttonClipboard.UseVisualStyleBackColor = true;
    this.buttonClipboard.Click += new System.EventHandler(this.buttonClipboard_Click);
    // 
    // comboBoxNumericFormat
    // 
    this.comboBoxNumericFormat.FormattingEnabled = true;
    this.comboBoxNumericFormat.Location = new System.Drawing.Point( 215, 8 );
    this.comboBoxNumericFormat.Name = "comboBoxNumericFormat";
    this.comboBoxNumericFormat.Size = new System.Drawing.Size( 135, 21 );
    this.comboBoxNumericFormat.TabIndex = 10;
    this.comboBoxNumericFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxNumericFormat_SelectedIndexChanged);
    // 
    // labelNumericFormat
    // 
    this.labelNumericFormat.AutoSize = true;
    this.labelNumericFormat.Location = new System.Drawing.Point( 121, 12 );
    this.labelNumericFormat.Name = "labelNumericFormat";
    this.labelNumericFormat.Size = new System.Drawing.Size( 81, 13 );
    this.labelNumericFormat.TabIndex = 11;
    this.labelNumericFormat.Text = "Numeric Format";
    // 
    // labelIntegerFormat
    // 
    this.labelIntegerFormat.AutoSize = true;
    this.labelIntegerFormat.Location = new System.Drawing.Point( 363, 12 );
    this.labelIntegerFormat.Name = "labelIntegerFormat";
    this.labelIntegerFormat.Size = new System.Drawing.Size( 75, 13 );
    this.labelIntegerFormat.TabIndex = 13;
    this.labelIntegerFormat.Text = "Integer Format";
    // 
    // comboBoxIntegerFormat
    // 
    this.comboBoxIntegerFormat.FormattingEnabled = true;
    this.comboBoxIntegerFormat.Location = new System.Drawing.Point( 451, 8 );
    this.comboBoxIntegerFormat.Name = "comboBoxIntegerFormat";
    this.comboBoxIntegerFormat.Size = new System.Drawing.Size( 135, 21 );
    this.comboBoxIntegerFormat.TabIndex = 12;
    this.comboBoxIntegerFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxIntegerFormat_SelectedIndexChanged);
    // 
    // dataGrid
    // 
    this.dataGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    this.dataGrid.IsRowNumberVisible = true;
    this.dataGrid.Location = new System.Drawing.Point( 0, 39 );
    this.dataGrid.Name = "dataGrid";
    this.dataGrid.ReadOnly = true;
    this.dataGrid.Size = new System.Drawing.Size( 1105, 439 );
    this.dataGrid.TabIndex = 0;
    this.dataGrid.VirtualMode = true;
    this.dataGrid.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGrid_RowPrePaint);
    // 
    // labelDateTimeFormat
    // 
    this.labelDateTimeFormat.AutoSize = true;
    this.labelDateTimeFormat.Location = new System.Drawing.Point( 599, 10 );
    this.labelDateTimeFormat.Name = "labelDateTimeFormat";
    this.labelDateTimeFormat.Size = new System.Drawing.Size( 93, 13 );
    this.labelDateTimeFormat.TabIndex = 15;
    this.labelDateTimeFormat.Text = "Date/Time Format";
    // 
    // comboBoxDateTimeFormat
    // 
    this.comboBoxDateTimeFormat.FormattingEnabled = true;
    this.comboBoxDateTimeFormat.Location = new System.Drawing.Point( 705, 6 );
    this.comboBoxDateTimeFormat.Name = "comboBoxDateTimeFormat";
    this.comboBoxDateTimeFormat.Size = new System.Drawing.Size( 135, 21 );
    this.comboBoxDateTimeFormat.TabIndex = 14;
    this.comboBoxDateTimeFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxDateTimeFormat_SelectedIndexChanged);
    // 
    // DataForm
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size( 1106, 479 );
    this.Controls.Add( this.labelDateTimeFormat );
    this.Controls.Add( this.comboBoxDateTimeFormat );
    this.Controls.Add( this.labelIntegerFormat );
    this.Controls.Add( this.comboBoxIntegerFormat );
    this.Controls.Add( this.labelNumericFormat );
    this.Controls.Add( this.comboBoxNumericFormat );
    this.Controls.Add( this.buttonClipboard );
    this.Controls.Add( this.buttonFile );
    this.Controls.Add( this.labelZeros );
    this.Controls.Add( this.checkBoxZeros );
    this.Controls.Add( this.dataGrid );
    this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
    this.MinimizeBox = false;
    this.Name = "DataForm";
    this.Text = "DataForm";
    ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
    this.ResumeLayout( false );
    this.PerformLayout();

	}
	#endregion

}
}
