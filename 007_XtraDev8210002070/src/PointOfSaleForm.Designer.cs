partial class PointOfSaleForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointOfSaleForm));
        this.c1SizerLight1 = new C1.Win.C1Sizer.C1SizerLight(this.components);
        this.voidItemButton = new System.Windows.Forms.Button();
        this.discountTransactionButton = new System.Windows.Forms.Button();
        this.SearchButton = new System.Windows.Forms.Button();
        this.newProductButton = new System.Windows.Forms.Button();
        this.quantityTextBox = new System.Windows.Forms.TextBox();
        this.quantityLabel = new System.Windows.Forms.Label();
        this.skuUPCNumberTextBox = new System.Windows.Forms.TextBox();
        this.skuUPCNumberLabel = new System.Windows.Forms.Label();
        this.logoutButton = new System.Windows.Forms.Button();
        this.clearTransactionButton = new System.Windows.Forms.Button();
        this.paymentButton = new System.Windows.Forms.Button();
        this.addItemButton = new System.Windows.Forms.Button();
        this.timeInButton = new System.Windows.Forms.Button();
        this.grandTotalTextBox = new System.Windows.Forms.TextBox();
        this.listView1 = new System.Windows.Forms.ListView();
        this.ProductIdColumn = new System.Windows.Forms.ColumnHeader();
        this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
        this.QuantityColumn = new System.Windows.Forms.ColumnHeader();
        this.PriceColumn = new System.Windows.Forms.ColumnHeader();
        this.TotalColumn = new System.Windows.Forms.ColumnHeader();
        this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
        this.menuFileExitItem = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditCompanySettings = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.menuEditProducts = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditCategories = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditDepartments = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportTimeIn = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditProductsSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.menuEditInventory = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.menuReportStoreInformationItem = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportEmployees = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.menuEditBackupDatabase = new System.Windows.Forms.ToolStripMenuItem();
        this.menuEditRestoreDatabase = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReports = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportReprintReceipt = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportEmailReceipt = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.menuReportsCustomerReport = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.menuReportVoid = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportRefund = new System.Windows.Forms.ToolStripMenuItem();
        this.menuTools = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportCashDrawer = new System.Windows.Forms.ToolStripMenuItem();
        this.menuReportViewer = new System.Windows.Forms.ToolStripMenuItem();
        this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
        this.menuHistoryBrowser = new System.Windows.Forms.ToolStripMenuItem();
        this.menuHelpRegister = new System.Windows.Forms.ToolStripMenuItem();
        this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
        this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
        this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        this.menuToolsSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.menuToolsMassEmail = new System.Windows.Forms.ToolStripMenuItem();
        ((System.ComponentModel.ISupportInitialize)(this.c1SizerLight1)).BeginInit();
        this.menuStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // voidItemButton
        // 
        this.voidItemButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.voidItemButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.voidItemButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.voidItemButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.voidItemButton.Location = new System.Drawing.Point(600, 38);
        this.voidItemButton.Name = "logoutButton";
        this.voidItemButton.Size = new System.Drawing.Size(84, 45);
        this.voidItemButton.TabIndex = 306;
        this.voidItemButton.Text = "Quitar Item";
        this.voidItemButton.UseVisualStyleBackColor = false;
        this.voidItemButton.Click += new System.EventHandler(this.voidItemButton_Click);
        // 
        // discountTransactionButton
        // 
        this.discountTransactionButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.discountTransactionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.discountTransactionButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.discountTransactionButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.discountTransactionButton.Location = new System.Drawing.Point(192, 497);
        this.discountTransactionButton.Name = "pricecheckButton";
        this.discountTransactionButton.Size = new System.Drawing.Size(88, 48);
        this.discountTransactionButton.TabIndex = 305;
        this.discountTransactionButton.Text = "Descontar";
        this.discountTransactionButton.UseVisualStyleBackColor = false;
        this.discountTransactionButton.Click += new System.EventHandler(this.discountTransactionButton_Click);
        // 
        // SearchButton
        // 
        this.SearchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.SearchButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.SearchButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.SearchButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.SearchButton.Location = new System.Drawing.Point(690, 38);
        this.SearchButton.Name = "voidItemButton";
        this.SearchButton.Size = new System.Drawing.Size(84, 45);
        this.SearchButton.TabIndex = 302;
        this.SearchButton.Text = "Busqueda";
        this.SearchButton.UseVisualStyleBackColor = false;
        this.SearchButton.Click += new System.EventHandler(this.lookUpButton_Click);
        // 
        // newProductButton
        // 
        this.newProductButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.newProductButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.newProductButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.newProductButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.newProductButton.Location = new System.Drawing.Point(98, 497);
        this.newProductButton.Name = "discountTransactionButton";
        this.newProductButton.Size = new System.Drawing.Size(88, 48);
        this.newProductButton.TabIndex = 301;
        this.newProductButton.Text = "Nuevo Producto";
        this.newProductButton.UseVisualStyleBackColor = false;
        this.newProductButton.Click += new System.EventHandler(this.newProductButton_Click);
        // 
        // quantityTextBox
        // 
        this.quantityTextBox.Location = new System.Drawing.Point(363, 63);
        this.quantityTextBox.Name = "quantityTextBox";
        this.quantityTextBox.Size = new System.Drawing.Size(40, 20);
        this.quantityTextBox.TabIndex = 298;
        this.quantityTextBox.Text = "1";
        this.quantityTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // quantityLabel
        // 
        this.quantityLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
        this.quantityLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.quantityLabel.Location = new System.Drawing.Point(308, 56);
        this.quantityLabel.Name = "quantityLabel";
        this.quantityLabel.Size = new System.Drawing.Size(56, 32);
        this.quantityLabel.TabIndex = 300;
        this.quantityLabel.Text = "Cantidad";
        this.quantityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // skuUPCNumberTextBox
        // 
        this.skuUPCNumberTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
        this.skuUPCNumberTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        this.skuUPCNumberTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.skuUPCNumberTextBox.Location = new System.Drawing.Point(363, 35);
        this.skuUPCNumberTextBox.Name = "skuUPCNumberTextBox";
        this.skuUPCNumberTextBox.Size = new System.Drawing.Size(141, 22);
        this.skuUPCNumberTextBox.TabIndex = 297;
        this.skuUPCNumberTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.skuUPCNumberTextBox.TextChanged += new System.EventHandler(this.skuUPCNumberTextBox_TextChanged);
        // 
        // skuUPCNumberLabel
        // 
        this.skuUPCNumberLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
        this.skuUPCNumberLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.skuUPCNumberLabel.Location = new System.Drawing.Point(278, 27);
        this.skuUPCNumberLabel.Name = "skuUPCNumberLabel";
        this.skuUPCNumberLabel.Size = new System.Drawing.Size(92, 32);
        this.skuUPCNumberLabel.TabIndex = 299;
        this.skuUPCNumberLabel.Text = "SKU o UPC";
        this.skuUPCNumberLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        // 
        // logoutButton
        // 
        this.logoutButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.logoutButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.logoutButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.logoutButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.logoutButton.Location = new System.Drawing.Point(380, 497);
        this.logoutButton.Name = "voidTransactionButton";
        this.logoutButton.Size = new System.Drawing.Size(88, 48);
        this.logoutButton.TabIndex = 295;
        this.logoutButton.Text = "Cerrar";
        this.logoutButton.UseVisualStyleBackColor = false;
        this.logoutButton.Click += new System.EventHandler(this.logoutButton_Click);
        // 
        // clearTransactionButton
        // 
        this.clearTransactionButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.clearTransactionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.clearTransactionButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.clearTransactionButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.clearTransactionButton.Location = new System.Drawing.Point(286, 497);
        this.clearTransactionButton.Name = "additemButton";
        this.clearTransactionButton.Size = new System.Drawing.Size(88, 48);
        this.clearTransactionButton.TabIndex = 294;
        this.clearTransactionButton.Text = "Anular";
        this.clearTransactionButton.UseVisualStyleBackColor = false;
        this.clearTransactionButton.Click += new System.EventHandler(this.clearTransactionButton_Click);
        // 
        // paymentButton
        // 
        this.paymentButton.BackColor = System.Drawing.Color.Lime;
        this.paymentButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.paymentButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.paymentButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.paymentButton.Location = new System.Drawing.Point(628, 497);
        this.paymentButton.Name = "printReceiptButton";
        this.paymentButton.Size = new System.Drawing.Size(152, 48);
        this.paymentButton.TabIndex = 296;
        this.paymentButton.Text = "Forma de Pago";
        this.paymentButton.UseVisualStyleBackColor = false;
        this.paymentButton.Click += new System.EventHandler(this.TransactionPaymentButton_Click);
        // 
        // addItemButton
        // 
        this.addItemButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.addItemButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.addItemButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.addItemButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.addItemButton.Location = new System.Drawing.Point(510, 38);
        this.addItemButton.Name = "lookUpButton";
        this.addItemButton.Size = new System.Drawing.Size(84, 45);
        this.addItemButton.TabIndex = 293;
        this.addItemButton.Text = "Añadir Items";
        this.addItemButton.UseVisualStyleBackColor = false;
        this.addItemButton.Click += new System.EventHandler(this.AddItemButton_Click);
        // 
        // timeInButton
        // 
        this.timeInButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        this.timeInButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.timeInButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.timeInButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.timeInButton.Location = new System.Drawing.Point(4, 497);
        this.timeInButton.Name = "paymentButton";
        this.timeInButton.Size = new System.Drawing.Size(88, 48);
        this.timeInButton.TabIndex = 292;
        this.timeInButton.Text = "Reloj-Entrada";
        this.timeInButton.UseVisualStyleBackColor = false;
        this.timeInButton.Click += new System.EventHandler(this.timeInButton_Click);
        // 
        // grandTotalTextBox
        // 
        this.grandTotalTextBox.BackColor = System.Drawing.Color.Black;
        this.grandTotalTextBox.Cursor = System.Windows.Forms.Cursors.Default;
        this.grandTotalTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 34F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.grandTotalTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
        this.grandTotalTextBox.Location = new System.Drawing.Point(4, 27);
        this.grandTotalTextBox.Multiline = true;
        this.grandTotalTextBox.Name = "grandTotalTextBox";
        this.grandTotalTextBox.ReadOnly = true;
        this.grandTotalTextBox.Size = new System.Drawing.Size(276, 56);
        this.grandTotalTextBox.TabIndex = 291;
        this.grandTotalTextBox.TabStop = false;
        this.grandTotalTextBox.Text = "$0.00";
        this.grandTotalTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // listView1
        // 
        this.listView1.BackColor = System.Drawing.Color.White;
        this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.ProductIdColumn,
        this.DescriptionColumn,
        this.QuantityColumn,
        this.PriceColumn,
        this.TotalColumn});
        this.listView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.listView1.FullRowSelect = true;
        this.listView1.Location = new System.Drawing.Point(4, 97);
        this.listView1.Name = "listView1";
        this.listView1.Scrollable = false;
        this.listView1.Size = new System.Drawing.Size(776, 394);
        this.listView1.TabIndex = 290;
        this.listView1.TabStop = false;
        this.listView1.UseCompatibleStateImageBehavior = false;
        this.listView1.View = System.Windows.Forms.View.Details;
        this.listView1.Resize += new System.EventHandler(this.listView1_Resize);
        // 
        // ProductIdColumn
        // 
        this.ProductIdColumn.Text = "SKU/UPC/Número";
        this.ProductIdColumn.Width = 121;
        // 
        // DescriptionColumn
        // 
        this.DescriptionColumn.Text = "Descripción";
        this.DescriptionColumn.Width = 367;
        // 
        // QuantityColumn
        // 
        this.QuantityColumn.Text = "Cantidad";
        this.QuantityColumn.Width = 66;
        // 
        // PriceColumn
        // 
        this.PriceColumn.Text = "Precio";
        this.PriceColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.PriceColumn.Width = 107;
        // 
        // TotalColumn
        // 
        this.TotalColumn.Text = "Extendido";
        this.TotalColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.TotalColumn.Width = 99;
        // 
        // menuStrip1
        // 
        this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuFile,
        this.menuEdit,
        this.menuReports,
        this.menuTools,
        this.menuReportViewer,
        this.menuHelp});
        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        this.menuStrip1.Name = "menuStrip1";
        this.menuStrip1.Size = new System.Drawing.Size(784, 24);
        this.menuStrip1.TabIndex = 307;
        this.menuStrip1.Text = "menuStrip1";
        // 
        // menuFile
        // 
        this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuFileExitItem});
        this.menuFile.Name = "menuFile";
        this.menuFile.Size = new System.Drawing.Size(37, 20);
        this.menuFile.Text = "&File";
        // 
        // menuFileExitItem
        // 
        this.menuFileExitItem.Name = "menuFileExitItem";
        this.menuFileExitItem.Size = new System.Drawing.Size(92, 22);
        this.menuFileExitItem.Text = "E&xit";
        this.menuFileExitItem.Click += new System.EventHandler(this.menuFileExitItem_Click);
        // 
        // menuEdit
        // 
        this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuEditCompanySettings,
        this.menuEditSeparator1,
        this.menuEditProducts,
        this.menuEditSeparator2,
        this.menuReportStoreInformationItem,
        this.menuReportEmployees,
        this.menuEditSeparator3,
        this.menuEditBackupDatabase,
        this.menuEditRestoreDatabase});
        this.menuEdit.Name = "menuEdit";
        this.menuEdit.Size = new System.Drawing.Size(67, 20);
        this.menuEdit.Text = "&Edit";
        // 
        // menuEditCompanySettings
        // 
        this.menuEditCompanySettings.Name = StringLookup.GetString(214320819);
        this.menuEditCompanySettings.Size = new System.Drawing.Size(171, 22);
        this.menuEditCompanySettings.Text = StringLookup.GetString(214320778);
        this.menuEditCompanySettings.Click += new System.EventHandler(this.menuEditCompanySettings_Click);
        // 
        // menuEditSeparator1
        // 
        this.menuEditSeparator1.Name = "menuEditSeparator1";
        this.menuEditSeparator1.Size = new System.Drawing.Size(168, 6);
        // 
        // menuEditProducts
        // 
        this.menuEditProducts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuEditCategories,
        this.menuEditDepartments,
        this.menuReportTimeIn,
        this.menuEditProductsSeparator,
        this.menuEditInventory});
        this.menuEditProducts.Name = StringLookup.GetString(214320728);
        this.menuEditProducts.Size = new System.Drawing.Size(171, 22);
        this.menuEditProducts.Text = StringLookup.GetString(214320697);
        // 
        // menuEditCategories
        // 
        this.menuEditCategories.Name = StringLookup.GetString(214320686);
        this.menuEditCategories.Size = new System.Drawing.Size(142, 22);
        this.menuEditCategories.Text = StringLookup.GetString(214321104);
        this.menuEditCategories.Click += new System.EventHandler(this.menuEditCategories_Click);
        // 
        // menuEditDepartments
        // 
        this.menuEditDepartments.Name = StringLookup.GetString(214321149);
        this.menuEditDepartments.Size = new System.Drawing.Size(142, 22);
        this.menuEditDepartments.Text = StringLookup.GetString(214320655);
        this.menuEditDepartments.Click += new System.EventHandler(this.menuEditDepartments_Click);
        // 
        // menuReportTimeIn
        // 
        this.menuReportTimeIn.Name = "menuReportTimeIn";
        this.menuReportTimeIn.Size = new System.Drawing.Size(142, 22);
        this.menuReportTimeIn.Text = "&Reloj-Entrada";
        this.menuReportTimeIn.Click += new System.EventHandler(this.menuReportTimeIn_Click);
        // 
        // menuEditProductsSeparator
        // 
        this.menuEditProductsSeparator.Name = StringLookup.GetString(214321040);
        this.menuEditProductsSeparator.Size = new System.Drawing.Size(139, 6);
        // 
        // menuEditInventory
        // 
        this.menuEditInventory.Name = StringLookup.GetString(214321022);
        this.menuEditInventory.Size = new System.Drawing.Size(142, 22);
        this.menuEditInventory.Text = StringLookup.GetString(214320989);
        this.menuEditInventory.Click += new System.EventHandler(this.menuEditInventory_Click);
        // 
        // menuEditSeparator2
        // 
        this.menuEditSeparator2.Name = "menuEditSeparator2";
        this.menuEditSeparator2.Size = new System.Drawing.Size(168, 6);
        // 
        // menuReportStoreInformationItem
        // 
        this.menuReportStoreInformationItem.Name = "menuReportStoreInformationItem";
        this.menuReportStoreInformationItem.Size = new System.Drawing.Size(171, 22);
        this.menuReportStoreInformationItem.Text = "&Store Information";
        this.menuReportStoreInformationItem.Click += new System.EventHandler(this.menuReportStoreInformationItem_Click);
        // 
        // menuReportEmployees
        // 
        this.menuReportEmployees.Name = "menuReportEmployees";
        this.menuReportEmployees.Size = new System.Drawing.Size(171, 22);
        this.menuReportEmployees.Text = "E&mployees";
        this.menuReportEmployees.Click += new System.EventHandler(this.menuReportEmployees_Click);
        // 
        // menuEditSeparator3
        // 
        this.menuEditSeparator3.Name = StringLookup.GetString(214320287);
        this.menuEditSeparator3.Size = new System.Drawing.Size(168, 6);
        // 
        // menuEditBackupDatabase
        // 
        this.menuEditBackupDatabase.Name = "menuEditBackupDatabase";
        this.menuEditBackupDatabase.Size = new System.Drawing.Size(171, 22);
        this.menuEditBackupDatabase.Text = "&Backup Database";
        this.menuEditBackupDatabase.Click += new System.EventHandler(this.menuEditBackupDatabase_Click);
        // 
        // menuEditRestoreDatabase
        // 
        this.menuEditRestoreDatabase.Name = "menuEditRestoreDatabase";
        this.menuEditRestoreDatabase.Size = new System.Drawing.Size(171, 22);
        this.menuEditRestoreDatabase.Text = "&Restore Database";
        this.menuEditRestoreDatabase.Click += new System.EventHandler(this.menuEditRestoreDatabase_Click);
        // 
        // menuReports
        // 
        this.menuReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuReportReprintReceipt,
        this.menuReportEmailReceipt,
        this.menuReportsSeparator1,
        this.menuReportsCustomerReport,
        this.menuReportSeparator,
        this.menuReportVoid,
        this.menuReportRefund});
        this.menuReports.Name = "menuReports";
        this.menuReports.Size = new System.Drawing.Size(81, 20);
        this.menuReports.Text = "&Reports";
        // 
        // menuReportReprintReceipt
        // 
        this.menuReportReprintReceipt.Name = "menuReportReprintReceipt";
        this.menuReportReprintReceipt.Size = new System.Drawing.Size(181, 22);
        this.menuReportReprintReceipt.Text = "&Reprint Receipt";
        this.menuReportReprintReceipt.Click += new System.EventHandler(this.menuReportReprintReceipt_Click);
        // 
        // menuReportEmailReceipt
        // 
        this.menuReportEmailReceipt.Name = "menuReportEmailReceipt";
        this.menuReportEmailReceipt.Size = new System.Drawing.Size(181, 22);
        this.menuReportEmailReceipt.Text = "&E-Mail Receipt";
        this.menuReportEmailReceipt.Click += new System.EventHandler(this.menuReportEmailReceipt_Click);
        // 
        // menuReportsSeparator1
        // 
        this.menuReportsSeparator1.Name = "menuReportsSeparator1";
        this.menuReportsSeparator1.Size = new System.Drawing.Size(178, 6);
        // 
        // menuReportsCustomerReport
        // 
        this.menuReportsCustomerReport.Name = "menuReportsCustomerReport";
        this.menuReportsCustomerReport.Size = new System.Drawing.Size(181, 22);
        this.menuReportsCustomerReport.Text = "C&ustomer Report";
        this.menuReportsCustomerReport.Click += new System.EventHandler(this.menuReportCustomerReport_Click);
        // 
        // menuReportSeparator
        // 
        this.menuReportSeparator.Name = "menuReportSeparator";
        this.menuReportSeparator.Size = new System.Drawing.Size(178, 6);
        // 
        // menuReportVoid
        // 
        this.menuReportVoid.Name = "menuReportVoid";
        this.menuReportVoid.Size = new System.Drawing.Size(181, 22);
        this.menuReportVoid.Text = "&Void";
        this.menuReportVoid.Click += new System.EventHandler(this.menuReportVoid_Click);
        // 
        // menuReportRefund
        // 
        this.menuReportRefund.Name = "menuReportRefund";
        this.menuReportRefund.Size = new System.Drawing.Size(181, 22);
        this.menuReportRefund.Text = "&Devolución de Artículos";
        this.menuReportRefund.Click += new System.EventHandler(this.menuReportRefund_Click);
        // 
        // menuTools
        // 
        this.menuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuReportCashDrawer,
        this.menuToolsSeparator,
        this.menuToolsMassEmail});
        this.menuTools.Name = StringLookup.GetString(214319750);
        this.menuTools.Size = new System.Drawing.Size(58, 20);
        this.menuTools.Text = StringLookup.GetString(214319719);
        // 
        // menuReportCashDrawer
        // 
        this.menuReportCashDrawer.Name = "menuReportCashDrawer";
        this.menuReportCashDrawer.Size = new System.Drawing.Size(152, 22);
        this.menuReportCashDrawer.Text = "Cajón De Caja &Registradora";
        this.menuReportCashDrawer.Click += new System.EventHandler(this.menuReportCashDrawer_Click);
        // 
        // menuReportViewer
        // 
        this.menuReportViewer.Name = StringLookup.GetString(214319641);
        this.menuReportViewer.Size = new System.Drawing.Size(59, 20);
        this.menuReportViewer.Text = StringLookup.GetString(214320120);
        this.menuReportViewer.Click += new System.EventHandler(this.menuReportViewer_Click);
        // 
        // menuHelp
        // 
        this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuHistoryBrowser,
        this.menuHelpRegister,
        this.menuHelpAbout});
        this.menuHelp.Name = StringLookup.GetString(214320107);
        this.menuHelp.Size = new System.Drawing.Size(44, 20);
        this.menuHelp.Text = StringLookup.GetString(214320087);
        // 
        // menuHistoryBrowser
        // 
        this.menuHistoryBrowser.Name = "menuHistoryBrowser";
        this.menuHistoryBrowser.Size = new System.Drawing.Size(140, 22);
        this.menuHistoryBrowser.Text = StringLookup.GetString(214320033);
        this.menuHistoryBrowser.Click += new System.EventHandler(this.menuHistoryBrowser_Click);
        // 
        // menuHelpRegister
        // 
        this.menuHelpRegister.Name = StringLookup.GetString(214320020);
        this.menuHelpRegister.Size = new System.Drawing.Size(140, 22);
        this.menuHelpRegister.Text = StringLookup.GetString(214319988);
        this.menuHelpRegister.Click += new System.EventHandler(this.menuHelpRegister_Click);
        // 
        // menuHelpAbout
        // 
        this.menuHelpAbout.Name = "menuHelpAbout";
        this.menuHelpAbout.Size = new System.Drawing.Size(140, 22);
        this.menuHelpAbout.Text = "&About POS";
        this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
        // 
        // folderBrowserDialog1
        // 
        this.folderBrowserDialog1.ShowNewFolderButton = false;
        // 
        // openFileDialog1
        // 
        this.openFileDialog1.FileName = "openFileDialog1";
        // 
        // menuToolsSeparator
        // 
        this.menuToolsSeparator.Name = StringLookup.GetString(214319358);
        this.menuToolsSeparator.Size = new System.Drawing.Size(149, 6);
        // 
        // menuToolsMassEmail
        // 
        this.menuToolsMassEmail.Name = StringLookup.GetString(214319332);
        this.menuToolsMassEmail.Size = new System.Drawing.Size(152, 22);
        this.menuToolsMassEmail.Text = StringLookup.GetString(214319301);
        this.menuToolsMassEmail.Click += new System.EventHandler(this.menuToolsMassEmail_Click);
        // 
        // PointOfSaleForm
        // 
        this.AcceptButton = this.addItemButton;
        this.c1SizerLight1.SetAutoResize(this, true);
        this.ClientSize = new System.Drawing.Size(784, 564);
        this.Controls.Add(this.menuStrip1);
        this.Controls.Add(this.voidItemButton);
        this.Controls.Add(this.discountTransactionButton);
        this.Controls.Add(this.SearchButton);
        this.Controls.Add(this.newProductButton);
        this.Controls.Add(this.quantityTextBox);
        this.Controls.Add(this.quantityLabel);
        this.Controls.Add(this.skuUPCNumberTextBox);
        this.Controls.Add(this.skuUPCNumberLabel);
        this.Controls.Add(this.logoutButton);
        this.Controls.Add(this.clearTransactionButton);
        this.Controls.Add(this.paymentButton);
        this.Controls.Add(this.addItemButton);
        this.Controls.Add(this.timeInButton);
        this.Controls.Add(this.grandTotalTextBox);
        this.Controls.Add(this.listView1);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.KeyPreview = true;
        this.Name = StringLookup.GetString(214357746);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Load += new System.EventHandler(this.PointOfSaleForm_Load);
        this.Activated += new System.EventHandler(this.PointOfSaleForm_Activated);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PointOfSaleForm_FormClosing);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PointOfSaleForm_KeyDown);
        ((System.ComponentModel.ISupportInitialize)(this.c1SizerLight1)).EndInit();
        this.menuStrip1.ResumeLayout(false);
        this.menuStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private C1.Win.C1Sizer.C1SizerLight c1SizerLight1;
    private System.Windows.Forms.Button voidItemButton;
    private System.Windows.Forms.Button discountTransactionButton;
    internal System.Windows.Forms.Button SearchButton;
    private System.Windows.Forms.Button newProductButton;
    private System.Windows.Forms.TextBox quantityTextBox;
    private System.Windows.Forms.Label quantityLabel;
    private System.Windows.Forms.TextBox skuUPCNumberTextBox;
    private System.Windows.Forms.Label skuUPCNumberLabel;
    private System.Windows.Forms.Button logoutButton;
    private System.Windows.Forms.Button clearTransactionButton;
    private System.Windows.Forms.Button paymentButton;
    private System.Windows.Forms.Button addItemButton;
    private System.Windows.Forms.Button timeInButton;
    private System.Windows.Forms.TextBox grandTotalTextBox;
    private System.Windows.Forms.ListView listView1;
    internal System.Windows.Forms.ColumnHeader ProductIdColumn;
    internal System.Windows.Forms.ColumnHeader DescriptionColumn;
    internal System.Windows.Forms.ColumnHeader QuantityColumn;
    internal System.Windows.Forms.ColumnHeader PriceColumn;
    internal System.Windows.Forms.ColumnHeader TotalColumn;
    // Main Menu and its items
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem menuFile;
    private System.Windows.Forms.ToolStripMenuItem menuFileExitItem;
    private System.Windows.Forms.ToolStripMenuItem menuEdit;
    private System.Windows.Forms.ToolStripMenuItem menuEditCompanySettings;
    private System.Windows.Forms.ToolStripSeparator menuEditSeparator1;
    private System.Windows.Forms.ToolStripMenuItem menuEditProducts;
    private System.Windows.Forms.ToolStripMenuItem menuEditCategories;
    private System.Windows.Forms.ToolStripMenuItem menuEditDepartments;
    private System.Windows.Forms.ToolStripMenuItem menuReportTimeIn;
    private System.Windows.Forms.ToolStripSeparator menuEditProductsSeparator;
    private System.Windows.Forms.ToolStripMenuItem menuEditInventory;
    private System.Windows.Forms.ToolStripSeparator menuEditSeparator2;
    private System.Windows.Forms.ToolStripMenuItem menuReportStoreInformationItem;
    private System.Windows.Forms.ToolStripMenuItem menuReportEmployees;
    private System.Windows.Forms.ToolStripSeparator menuEditSeparator3;
    private System.Windows.Forms.ToolStripMenuItem menuEditBackupDatabase;
    private System.Windows.Forms.ToolStripMenuItem menuEditRestoreDatabase;
    private System.Windows.Forms.ToolStripMenuItem menuReports;
    private System.Windows.Forms.ToolStripMenuItem menuReportReprintReceipt;
    private System.Windows.Forms.ToolStripMenuItem menuReportEmailReceipt;
    private System.Windows.Forms.ToolStripSeparator menuReportsSeparator1;
    private System.Windows.Forms.ToolStripMenuItem menuReportsCustomerReport;
    private System.Windows.Forms.ToolStripSeparator menuReportSeparator;
    private System.Windows.Forms.ToolStripMenuItem menuReportVoid;
    private System.Windows.Forms.ToolStripMenuItem menuReportRefund;
    private System.Windows.Forms.ToolStripMenuItem menuTools;
    private System.Windows.Forms.ToolStripMenuItem menuReportCashDrawer;
    private System.Windows.Forms.ToolStripMenuItem menuReportViewer;
    private System.Windows.Forms.ToolStripMenuItem menuHelp;
    private System.Windows.Forms.ToolStripMenuItem menuHistoryBrowser;
    private System.Windows.Forms.ToolStripMenuItem menuHelpRegister;
    private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private System.Windows.Forms.ToolStripSeparator menuToolsSeparator;
    private System.Windows.Forms.ToolStripMenuItem menuToolsMassEmail;

}
