namespace SupplierCiiva.Ciiva
{
	partial class CiivaOptionsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CiivaOptionsForm));
			this.imageCurrencies = new System.Windows.Forms.ImageList(this.components);
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.panelMain = new System.Windows.Forms.TableLayoutPanel();
			this.panelSupplierButton = new System.Windows.Forms.Panel();
			this.textBoxSupplierNameFilter = new DevExpress.XtraEditors.TextEdit();
			this.btnUnChackedAll = new DevExpress.XtraEditors.SimpleButton();
			this.btnChackedAll = new DevExpress.XtraEditors.SimpleButton();
			this.listOfSuppliers = new Altium.Controls.Tree.ExTreeListControl();
			this.panelCurrenciesButton = new System.Windows.Forms.Panel();
			this.btnCurrencyUp = new DevExpress.XtraEditors.SimpleButton();
			this.btnCurrencyDown = new DevExpress.XtraEditors.SimpleButton();
			this.listCurencies = new Altium.Controls.Tree.ExTreeListControl();
			this.panelLocationButton = new System.Windows.Forms.Panel();
			this.btnLocationDown = new DevExpress.XtraEditors.SimpleButton();
			this.btnLocationUp = new DevExpress.XtraEditors.SimpleButton();
			this.listLocations = new Altium.Controls.Tree.ExTreeListControl();
			this.imagesHightDPI = new System.Windows.Forms.ImageList(this.components);
			this.imageCurrenciesHiDPI = new System.Windows.Forms.ImageList(this.components);
			this.panelMain.SuspendLayout();
			this.panelSupplierButton.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSupplierNameFilter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.listOfSuppliers)).BeginInit();
			this.panelCurrenciesButton.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listCurencies)).BeginInit();
			this.panelLocationButton.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listLocations)).BeginInit();
			this.SuspendLayout();
			// 
			// imageCurrencies
			// 
			this.imageCurrencies.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageCurrencies.ImageStream")));
			this.imageCurrencies.TransparentColor = System.Drawing.Color.Transparent;
			this.imageCurrencies.Images.SetKeyName(0, "AUD");
			this.imageCurrencies.Images.SetKeyName(1, "CHF");
			this.imageCurrencies.Images.SetKeyName(2, "CNY");
			this.imageCurrencies.Images.SetKeyName(3, "DKK");
			this.imageCurrencies.Images.SetKeyName(4, "EUR");
			this.imageCurrencies.Images.SetKeyName(5, "HKD");
			this.imageCurrencies.Images.SetKeyName(6, "JPY");
			this.imageCurrencies.Images.SetKeyName(7, "KRW");
			this.imageCurrencies.Images.SetKeyName(8, "RUB");
			this.imageCurrencies.Images.SetKeyName(9, "SEK");
			this.imageCurrencies.Images.SetKeyName(10, "TWD");
			this.imageCurrencies.Images.SetKeyName(11, "GBP");
			this.imageCurrencies.Images.SetKeyName(12, "USD");
			// 
			// images
			// 
			this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
			this.images.TransparentColor = System.Drawing.Color.Transparent;
			this.images.Images.SetKeyName(0, "V_16x16.png");
			this.images.Images.SetKeyName(1, "16x16_checkbox_checked.png");
			this.images.Images.SetKeyName(2, "16x16_checkbox_unchecked.png");
			// 
			// panelMain
			// 
			this.panelMain.ColumnCount = 5;
			this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 336F));
			this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 336F));
			this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panelMain.Controls.Add(this.panelSupplierButton, 4, 1);
			this.panelMain.Controls.Add(this.listOfSuppliers, 4, 0);
			this.panelMain.Controls.Add(this.panelCurrenciesButton, 2, 1);
			this.panelMain.Controls.Add(this.listCurencies, 2, 0);
			this.panelMain.Controls.Add(this.panelLocationButton, 0, 1);
			this.panelMain.Controls.Add(this.listLocations, 0, 0);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 44);
			this.panelMain.Margin = new System.Windows.Forms.Padding(6);
			this.panelMain.Name = "panelMain";
			this.panelMain.RowCount = 2;
			this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.panelMain.Size = new System.Drawing.Size(1266, 546);
			this.panelMain.TabIndex = 8;
			// 
			// panelSupplierButton
			// 
			this.panelSupplierButton.BackColor = System.Drawing.SystemColors.Window;
			this.panelSupplierButton.Controls.Add(this.textBoxSupplierNameFilter);
			this.panelSupplierButton.Controls.Add(this.btnUnChackedAll);
			this.panelSupplierButton.Controls.Add(this.btnChackedAll);
			this.panelSupplierButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSupplierButton.Location = new System.Drawing.Point(692, 486);
			this.panelSupplierButton.Margin = new System.Windows.Forms.Padding(0);
			this.panelSupplierButton.Name = "panelSupplierButton";
			this.panelSupplierButton.Size = new System.Drawing.Size(574, 60);
			this.panelSupplierButton.TabIndex = 15;
			// 
			// textBoxSupplierNameFilter
			// 
			this.textBoxSupplierNameFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSupplierNameFilter.Location = new System.Drawing.Point(2, 16);
			this.textBoxSupplierNameFilter.Margin = new System.Windows.Forms.Padding(6);
			this.textBoxSupplierNameFilter.Name = "textBoxSupplierNameFilter";
			this.textBoxSupplierNameFilter.Size = new System.Drawing.Size(438, 32);
			this.textBoxSupplierNameFilter.TabIndex = 15;
			this.textBoxSupplierNameFilter.TextChanged += HandleSupplierNameFilterTextChanged;
			// 
			// btnUnChackedAll
			// 
			this.btnUnChackedAll.AllowFocus = false;
			this.btnUnChackedAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUnChackedAll.Image = ((System.Drawing.Image)(resources.GetObject("btnUnChackedAll.Image")));
			this.btnUnChackedAll.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnUnChackedAll.Location = new System.Drawing.Point(516, 10);
			this.btnUnChackedAll.Margin = new System.Windows.Forms.Padding(6, 6, 6, 0);
			this.btnUnChackedAll.Name = "btnUnChackedAll";
			this.btnUnChackedAll.Size = new System.Drawing.Size(50, 50);
			this.btnUnChackedAll.TabIndex = 14;
			this.btnUnChackedAll.TabStop = false;
			this.btnUnChackedAll.Click += new System.EventHandler(this.btnUnChackedAll_Click);
			// 
			// btnChackedAll
			// 
			this.btnChackedAll.AllowFocus = false;
			this.btnChackedAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnChackedAll.Appearance.ForeColor = System.Drawing.Color.White;
			this.btnChackedAll.Appearance.Options.UseForeColor = true;
			this.btnChackedAll.Image = ((System.Drawing.Image)(resources.GetObject("btnChackedAll.Image")));
			this.btnChackedAll.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnChackedAll.Location = new System.Drawing.Point(452, 10);
			this.btnChackedAll.Margin = new System.Windows.Forms.Padding(0, 6, 6, 0);
			this.btnChackedAll.Name = "btnChackedAll";
			this.btnChackedAll.Size = new System.Drawing.Size(50, 50);
			this.btnChackedAll.TabIndex = 13;
			this.btnChackedAll.TabStop = false;
			this.btnChackedAll.Click += new System.EventHandler(this.btnChackedAll_Click);
			// 
			// listOfSuppliers
			// 
			this.listOfSuppliers.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listOfSuppliers.Appearance.FocusedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listOfSuppliers.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.Window;
			this.listOfSuppliers.Appearance.FocusedRow.Options.UseBackColor = true;
			this.listOfSuppliers.Appearance.FocusedRow.Options.UseForeColor = true;
			this.listOfSuppliers.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.listOfSuppliers.Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.ButtonFace;
			this.listOfSuppliers.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listOfSuppliers.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.listOfSuppliers.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.listOfSuppliers.Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
			this.listOfSuppliers.Appearance.Row.BackColor2 = System.Drawing.SystemColors.Window;
			this.listOfSuppliers.Appearance.Row.Options.UseBackColor = true;
			this.listOfSuppliers.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listOfSuppliers.Appearance.SelectedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listOfSuppliers.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.Window;
			this.listOfSuppliers.Appearance.SelectedRow.Options.UseBackColor = true;
			this.listOfSuppliers.Appearance.SelectedRow.Options.UseForeColor = true;
			this.listOfSuppliers.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.listOfSuppliers.ColumnPanelRowHeight = 19;
			this.listOfSuppliers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listOfSuppliers.EmptyAction = null;
			this.listOfSuppliers.EmptyActionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listOfSuppliers.EmptyActionText = "";
			this.listOfSuppliers.EmptyColor = System.Drawing.Color.White;
			this.listOfSuppliers.EmptyText = "";
			this.listOfSuppliers.EmptyTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(96)))), ((int)(((byte)(96)))));
			this.listOfSuppliers.EmptyTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listOfSuppliers.Location = new System.Drawing.Point(692, 0);
			this.listOfSuppliers.Margin = new System.Windows.Forms.Padding(0);
			this.listOfSuppliers.Name = "listOfSuppliers";
			this.listOfSuppliers.OptionsCustomization.AllowColumnMoving = false;
			this.listOfSuppliers.OptionsCustomization.AllowQuickHideColumns = false;
			this.listOfSuppliers.OptionsLayout.AddNewColumns = false;
			this.listOfSuppliers.OptionsMenu.EnableColumnMenu = false;
			this.listOfSuppliers.OptionsMenu.EnableFooterMenu = false;
			this.listOfSuppliers.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.False;
			this.listOfSuppliers.OptionsView.ShowHorzLines = false;
			this.listOfSuppliers.OptionsView.ShowIndicator = false;
			this.listOfSuppliers.OptionsView.ShowRoot = false;
			this.listOfSuppliers.OptionsView.ShowVertLines = false;
			this.listOfSuppliers.Size = new System.Drawing.Size(574, 486);
			this.listOfSuppliers.TabIndex = 14;
			this.listOfSuppliers.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			// 
			// panelCurrenciesButton
			// 
			this.panelCurrenciesButton.BackColor = System.Drawing.SystemColors.Window;
			this.panelCurrenciesButton.Controls.Add(this.btnCurrencyUp);
			this.panelCurrenciesButton.Controls.Add(this.btnCurrencyDown);
			this.panelCurrenciesButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCurrenciesButton.Location = new System.Drawing.Point(346, 486);
			this.panelCurrenciesButton.Margin = new System.Windows.Forms.Padding(0);
			this.panelCurrenciesButton.Name = "panelCurrenciesButton";
			this.panelCurrenciesButton.Size = new System.Drawing.Size(336, 60);
			this.panelCurrenciesButton.TabIndex = 13;
			// 
			// btnCurrencyUp
			// 
			this.btnCurrencyUp.AllowFocus = false;
			this.btnCurrencyUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCurrencyUp.Location = new System.Drawing.Point(174, 10);
			this.btnCurrencyUp.Margin = new System.Windows.Forms.Padding(6, 6, 6, 0);
			this.btnCurrencyUp.Name = "btnCurrencyUp";
			this.btnCurrencyUp.Size = new System.Drawing.Size(160, 50);
			this.btnCurrencyUp.TabIndex = 12;
			this.btnCurrencyUp.TabStop = false;
			this.btnCurrencyUp.Text = "Move Down";
			this.btnCurrencyUp.Click += new System.EventHandler(this.btnCurrencyDown_Click);
			// 
			// btnCurrencyDown
			// 
			this.btnCurrencyDown.AllowFocus = false;
			this.btnCurrencyDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCurrencyDown.Location = new System.Drawing.Point(0, 10);
			this.btnCurrencyDown.Margin = new System.Windows.Forms.Padding(0, 6, 6, 0);
			this.btnCurrencyDown.Name = "btnCurrencyDown";
			this.btnCurrencyDown.Size = new System.Drawing.Size(160, 50);
			this.btnCurrencyDown.TabIndex = 11;
			this.btnCurrencyDown.TabStop = false;
			this.btnCurrencyDown.Text = "Move Up";
			this.btnCurrencyDown.Click += new System.EventHandler(this.btnCurrencyUp_Click);
			// 
			// listCurencies
			// 
			this.listCurencies.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listCurencies.Appearance.FocusedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listCurencies.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.Window;
			this.listCurencies.Appearance.FocusedRow.Options.UseBackColor = true;
			this.listCurencies.Appearance.FocusedRow.Options.UseForeColor = true;
			this.listCurencies.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.listCurencies.Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.ButtonFace;
			this.listCurencies.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listCurencies.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.listCurencies.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.listCurencies.Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
			this.listCurencies.Appearance.Row.BackColor2 = System.Drawing.SystemColors.Window;
			this.listCurencies.Appearance.Row.Options.UseBackColor = true;
			this.listCurencies.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listCurencies.Appearance.SelectedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listCurencies.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.Window;
			this.listCurencies.Appearance.SelectedRow.Options.UseBackColor = true;
			this.listCurencies.Appearance.SelectedRow.Options.UseForeColor = true;
			this.listCurencies.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.listCurencies.ColumnPanelRowHeight = 19;
			this.listCurencies.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listCurencies.EmptyAction = null;
			this.listCurencies.EmptyActionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listCurencies.EmptyActionText = "";
			this.listCurencies.EmptyColor = System.Drawing.Color.White;
			this.listCurencies.EmptyText = "";
			this.listCurencies.EmptyTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(96)))), ((int)(((byte)(96)))));
			this.listCurencies.EmptyTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listCurencies.Location = new System.Drawing.Point(346, 0);
			this.listCurencies.Margin = new System.Windows.Forms.Padding(0);
			this.listCurencies.Name = "listCurencies";
			this.listCurencies.OptionsCustomization.AllowColumnMoving = false;
			this.listCurencies.OptionsCustomization.AllowQuickHideColumns = false;
			this.listCurencies.OptionsLayout.AddNewColumns = false;
			this.listCurencies.OptionsMenu.EnableColumnMenu = false;
			this.listCurencies.OptionsMenu.EnableFooterMenu = false;
			this.listCurencies.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.False;
			this.listCurencies.OptionsView.ShowHorzLines = false;
			this.listCurencies.OptionsView.ShowIndicator = false;
			this.listCurencies.OptionsView.ShowRoot = false;
			this.listCurencies.OptionsView.ShowVertLines = false;
			this.listCurencies.Size = new System.Drawing.Size(336, 486);
			this.listCurencies.StateImageList = this.imageCurrencies;
			this.listCurencies.TabIndex = 12;
			this.listCurencies.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			// 
			// panelLocationButton
			// 
			this.panelLocationButton.BackColor = System.Drawing.SystemColors.Window;
			this.panelLocationButton.Controls.Add(this.btnLocationDown);
			this.panelLocationButton.Controls.Add(this.btnLocationUp);
			this.panelLocationButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLocationButton.Location = new System.Drawing.Point(0, 486);
			this.panelLocationButton.Margin = new System.Windows.Forms.Padding(0);
			this.panelLocationButton.Name = "panelLocationButton";
			this.panelLocationButton.Size = new System.Drawing.Size(336, 60);
			this.panelLocationButton.TabIndex = 11;
			// 
			// btnLocationDown
			// 
			this.btnLocationDown.AllowFocus = false;
			this.btnLocationDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLocationDown.Location = new System.Drawing.Point(174, 10);
			this.btnLocationDown.Margin = new System.Windows.Forms.Padding(6, 6, 6, 0);
			this.btnLocationDown.Name = "btnLocationDown";
			this.btnLocationDown.Size = new System.Drawing.Size(160, 50);
			this.btnLocationDown.TabIndex = 12;
			this.btnLocationDown.TabStop = false;
			this.btnLocationDown.Text = "Move Down";
			this.btnLocationDown.Click += new System.EventHandler(this.btnLocationDown_Click);
			// 
			// btnLocationUp
			// 
			this.btnLocationUp.AllowFocus = false;
			this.btnLocationUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLocationUp.Location = new System.Drawing.Point(0, 10);
			this.btnLocationUp.Margin = new System.Windows.Forms.Padding(0, 6, 6, 0);
			this.btnLocationUp.Name = "btnLocationUp";
			this.btnLocationUp.Size = new System.Drawing.Size(160, 50);
			this.btnLocationUp.TabIndex = 11;
			this.btnLocationUp.TabStop = false;
			this.btnLocationUp.Text = "Move Up";
			this.btnLocationUp.Click += new System.EventHandler(this.btnLocationUp_Click);
			// 
			// listLocations
			// 
			this.listLocations.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listLocations.Appearance.FocusedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listLocations.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.Window;
			this.listLocations.Appearance.FocusedRow.Options.UseBackColor = true;
			this.listLocations.Appearance.FocusedRow.Options.UseForeColor = true;
			this.listLocations.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.listLocations.Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.ButtonFace;
			this.listLocations.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listLocations.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.listLocations.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.listLocations.Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
			this.listLocations.Appearance.Row.BackColor2 = System.Drawing.SystemColors.Window;
			this.listLocations.Appearance.Row.Options.UseBackColor = true;
			this.listLocations.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listLocations.Appearance.SelectedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
			this.listLocations.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.Window;
			this.listLocations.Appearance.SelectedRow.Options.UseBackColor = true;
			this.listLocations.Appearance.SelectedRow.Options.UseForeColor = true;
			this.listLocations.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.listLocations.ColumnPanelRowHeight = 19;
			this.listLocations.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listLocations.EmptyAction = null;
			this.listLocations.EmptyActionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listLocations.EmptyActionText = "";
			this.listLocations.EmptyColor = System.Drawing.Color.White;
			this.listLocations.EmptyText = "No location information";
			this.listLocations.EmptyTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(96)))), ((int)(((byte)(96)))));
			this.listLocations.EmptyTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listLocations.Location = new System.Drawing.Point(0, 0);
			this.listLocations.Margin = new System.Windows.Forms.Padding(0);
			this.listLocations.Name = "listLocations";
			this.listLocations.OptionsCustomization.AllowColumnMoving = false;
			this.listLocations.OptionsCustomization.AllowQuickHideColumns = false;
			this.listLocations.OptionsLayout.AddNewColumns = false;
			this.listLocations.OptionsMenu.EnableColumnMenu = false;
			this.listLocations.OptionsMenu.EnableFooterMenu = false;
			this.listLocations.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.False;
			this.listLocations.OptionsView.ShowHorzLines = false;
			this.listLocations.OptionsView.ShowIndicator = false;
			this.listLocations.OptionsView.ShowRoot = false;
			this.listLocations.OptionsView.ShowVertLines = false;
			this.listLocations.Size = new System.Drawing.Size(336, 486);
			this.listLocations.TabIndex = 10;
			this.listLocations.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			// 
			// imagesHightDPI
			// 
			this.imagesHightDPI.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesHightDPI.ImageStream")));
			this.imagesHightDPI.TransparentColor = System.Drawing.Color.Transparent;
			this.imagesHightDPI.Images.SetKeyName(0, "V_32x32.png");
			this.imagesHightDPI.Images.SetKeyName(1, "32x32_checkbox_checked.png");
			this.imagesHightDPI.Images.SetKeyName(2, "32x32_checkbox_unchecked.png");
			// 
			// imageCurrenciesHiDPI
			// 
			this.imageCurrenciesHiDPI.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageCurrenciesHiDPI.ImageStream")));
			this.imageCurrenciesHiDPI.TransparentColor = System.Drawing.Color.Transparent;
			this.imageCurrenciesHiDPI.Images.SetKeyName(0, "AUD");
			this.imageCurrenciesHiDPI.Images.SetKeyName(1, "CHF");
			this.imageCurrenciesHiDPI.Images.SetKeyName(2, "CNY");
			this.imageCurrenciesHiDPI.Images.SetKeyName(3, "DKK");
			this.imageCurrenciesHiDPI.Images.SetKeyName(4, "EUR");
			this.imageCurrenciesHiDPI.Images.SetKeyName(5, "HKD");
			this.imageCurrenciesHiDPI.Images.SetKeyName(6, "JPY");
			this.imageCurrenciesHiDPI.Images.SetKeyName(7, "KRW");
			this.imageCurrenciesHiDPI.Images.SetKeyName(8, "RUB");
			this.imageCurrenciesHiDPI.Images.SetKeyName(9, "SEK");
			this.imageCurrenciesHiDPI.Images.SetKeyName(10, "TWD");
			this.imageCurrenciesHiDPI.Images.SetKeyName(11, "GBP");
			this.imageCurrenciesHiDPI.Images.SetKeyName(12, "USD");
			// 
			// CiivaOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Caption = "Ciiva Options";
			this.ClientSize = new System.Drawing.Size(1266, 590);
			this.Controls.Add(this.panelMain);
			this.IsHeaderVisible = true;
			this.Margin = new System.Windows.Forms.Padding(12);
			this.Name = "CiivaOptionsForm";
			this.Padding = new System.Windows.Forms.Padding(0);
			this.Text = "Ciiva Options";
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.panelMain.ResumeLayout(false);
			this.panelSupplierButton.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxSupplierNameFilter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.listOfSuppliers)).EndInit();
			this.panelCurrenciesButton.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listCurencies)).EndInit();
			this.panelLocationButton.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listLocations)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ImageList imageCurrencies;
		private System.Windows.Forms.ImageList images;
		private System.Windows.Forms.TableLayoutPanel panelMain;
		private System.Windows.Forms.Panel panelLocationButton;
		private DevExpress.XtraEditors.SimpleButton btnLocationDown;
		private DevExpress.XtraEditors.SimpleButton btnLocationUp;
		private Altium.Controls.Tree.ExTreeListControl listLocations;
		private System.Windows.Forms.Panel panelSupplierButton;
		private DevExpress.XtraEditors.SimpleButton btnUnChackedAll;
		private DevExpress.XtraEditors.SimpleButton btnChackedAll;
		private Altium.Controls.Tree.ExTreeListControl listOfSuppliers;
		private System.Windows.Forms.Panel panelCurrenciesButton;
		private DevExpress.XtraEditors.SimpleButton btnCurrencyUp;
		private DevExpress.XtraEditors.SimpleButton btnCurrencyDown;
		private Altium.Controls.Tree.ExTreeListControl listCurencies;
		private DevExpress.XtraEditors.TextEdit textBoxSupplierNameFilter;
		private System.Windows.Forms.ImageList imagesHightDPI;
		private System.Windows.Forms.ImageList imageCurrenciesHiDPI;
	}
}
