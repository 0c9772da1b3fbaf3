partial class CompanySettingsForm
{
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompanySettingsForm));
        this.tabControl = new System.Windows.Forms.TabControl();
        this.tabCompany = new System.Windows.Forms.TabPage();
        this.grpCompany = new System.Windows.Forms.GroupBox();
        this.btnTaxRateLookup = new System.Windows.Forms.Button();
        this.lblCompanyID = new System.Windows.Forms.Label();
        this.txtCompanyID = new System.Windows.Forms.TextBox();
        this.lblRequiredCompanyID = new System.Windows.Forms.Label();
        this.lblRequiredTaxRate = new System.Windows.Forms.Label();
        this.lblPercent = new System.Windows.Forms.Label();
        this.txtTaxRate = new System.Windows.Forms.TextBox();
        this.lblTaxRate = new System.Windows.Forms.Label();
        this.txtWeb = new System.Windows.Forms.TextBox();
        this.lblWeb = new System.Windows.Forms.Label();
        this.lblName = new System.Windows.Forms.Label();
        this.lblRequiredEmail = new System.Windows.Forms.Label();
        this.txtName = new System.Windows.Forms.TextBox();
        this.lblRequiredPhone = new System.Windows.Forms.Label();
        this.lblAddress1 = new System.Windows.Forms.Label();
        this.lblRequiredZip = new System.Windows.Forms.Label();
        this.txtAddress1 = new System.Windows.Forms.TextBox();
        this.lblRequiredState = new System.Windows.Forms.Label();
        this.lblAddress2 = new System.Windows.Forms.Label();
        this.lblRequiredCity = new System.Windows.Forms.Label();
        this.txtAddress2 = new System.Windows.Forms.TextBox();
        this.lblRequiredAddress1 = new System.Windows.Forms.Label();
        this.lblCity = new System.Windows.Forms.Label();
        this.lblRequiredName = new System.Windows.Forms.Label();
        this.txtCity = new System.Windows.Forms.TextBox();
        this.txtEmail = new System.Windows.Forms.TextBox();
        this.lblTaxId = new System.Windows.Forms.Label();
        this.lblEmail = new System.Windows.Forms.Label();
        this.txtState = new System.Windows.Forms.TextBox();
        this.lblTaxAmount = new System.Windows.Forms.Label();
        this.txtZip = new System.Windows.Forms.TextBox();
        this.txtPhone = new System.Windows.Forms.TextBox();
        this.lblPhone = new System.Windows.Forms.Label();
        this.tsHardware = new System.Windows.Forms.TabPage();
        this.grpEmail = new System.Windows.Forms.GroupBox();
        this.chkRequireLogin = new System.Windows.Forms.CheckBox();
        this.lblRequireLogin = new System.Windows.Forms.Label();
        this.txtSMTPServer = new System.Windows.Forms.TextBox();
        this.txtSMTPEmailPassword = new System.Windows.Forms.TextBox();
        this.txtSMTPEmailAddress = new System.Windows.Forms.TextBox();
        this.lblSMTPServer = new System.Windows.Forms.Label();
        this.lblSMTPEmailPassword = new System.Windows.Forms.Label();
        this.lblSMTPEmailAddress = new System.Windows.Forms.Label();
        this.grpCashDrawer = new System.Windows.Forms.GroupBox();
        this.lblOffsetCurrency = new System.Windows.Forms.Label();
        this.txtDrawerOffset = new System.Windows.Forms.TextBox();
        this.lblDrawerOffset = new System.Windows.Forms.Label();
        this.lblLimitCurrency = new System.Windows.Forms.Label();
        this.txtDrawerLimit = new System.Windows.Forms.TextBox();
        this.lblDrawerLimit = new System.Windows.Forms.Label();
        this.grpReceipt = new System.Windows.Forms.GroupBox();
        this.cbxReceiptPaperType = new System.Windows.Forms.ComboBox();
        this.lblReceiptPaperType = new System.Windows.Forms.Label();
        this.lblRequiredPaperType = new System.Windows.Forms.Label();
        this.cbxReceiptPrinter = new System.Windows.Forms.ComboBox();
        this.lblReceiptCopies = new System.Windows.Forms.Label();
        this.txtReceiptCopies = new System.Windows.Forms.TextBox();
        this.lblRequiredCopies = new System.Windows.Forms.Label();
        this.lblReceiptPrinter = new System.Windows.Forms.Label();
        this.lblRequiredPrinter = new System.Windows.Forms.Label();
        this.tsBackup = new System.Windows.Forms.TabPage();
        this.grpOnlineBackup = new System.Windows.Forms.GroupBox();
        this.btnVerifyOnlineBackup = new System.Windows.Forms.Button();
        this.lnkGoPremium = new System.Windows.Forms.LinkLabel();
        this.lblOnlineBackupInfo = new System.Windows.Forms.Label();
        this.txtOnlineBackupPassword = new System.Windows.Forms.TextBox();
        this.lblOnlineBackupPassword = new System.Windows.Forms.Label();
        this.txtOnlineBackupUsername = new System.Windows.Forms.TextBox();
        this.chkOnlineBackup = new System.Windows.Forms.CheckBox();
        this.lblOnlineBackupUsername = new System.Windows.Forms.Label();
        this.grpAutoBackup = new System.Windows.Forms.GroupBox();
        this.cbxBackupTime = new System.Windows.Forms.ComboBox();
        this.lblBackupTime = new System.Windows.Forms.Label();
        this.btnBrowseBackup = new System.Windows.Forms.Button();
        this.txtBackupPath = new System.Windows.Forms.TextBox();
        this.chkAutoBackup = new System.Windows.Forms.CheckBox();
        this.lblBackupPath = new System.Windows.Forms.Label();
        this.btnOK = new System.Windows.Forms.Button();
        this.lblRequiredNote = new System.Windows.Forms.Label();
        this.lblRequiredMarker = new System.Windows.Forms.Label();
        this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
        this.btnCancel = new System.Windows.Forms.Button();
        this.tabControl.SuspendLayout();
        this.tabCompany.SuspendLayout();
        this.grpCompany.SuspendLayout();
        this.tsHardware.SuspendLayout();
        this.grpEmail.SuspendLayout();
        this.grpCashDrawer.SuspendLayout();
        this.grpReceipt.SuspendLayout();
        this.tsBackup.SuspendLayout();
        this.grpOnlineBackup.SuspendLayout();
        this.grpAutoBackup.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        this.tabControl.Controls.Add(this.tabCompany);
        this.tabControl.Controls.Add(this.tsHardware);
        this.tabControl.Controls.Add(this.tsBackup);
        this.tabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.tabControl.Location = new System.Drawing.Point(9, 9);
        this.tabControl.Name = "tabControl";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(355, 354);
        this.tabControl.TabIndex = 29;
        // 
        // tabCompany
        // 
        this.tabCompany.BackColor = System.Drawing.Color.White;
        this.tabCompany.Controls.Add(this.grpCompany);
        this.tabCompany.ForeColor = System.Drawing.Color.Black;
        this.tabCompany.Location = new System.Drawing.Point(4, 22);
        this.tabCompany.Name = "tabCompany";
        this.tabCompany.Padding = new System.Windows.Forms.Padding(3);
        this.tabCompany.Size = new System.Drawing.Size(347, 328);
        this.tabCompany.TabIndex = 0;
        this.tabCompany.Text = "Company";
        this.tabCompany.UseVisualStyleBackColor = true;
        // 
        // grpCompany
        // 
        this.grpCompany.Controls.Add(this.btnTaxRateLookup);
        this.grpCompany.Controls.Add(this.lblCompanyID);
        this.grpCompany.Controls.Add(this.txtCompanyID);
        this.grpCompany.Controls.Add(this.lblRequiredCompanyID);
        this.grpCompany.Controls.Add(this.lblRequiredTaxRate);
        this.grpCompany.Controls.Add(this.lblRequiredZip);
        this.grpCompany.Controls.Add(this.lblPercent);
        this.grpCompany.Controls.Add(this.txtTaxRate);
        this.grpCompany.Controls.Add(this.lblTaxRate);
        this.grpCompany.Controls.Add(this.txtWeb);
        this.grpCompany.Controls.Add(this.lblWeb);
        this.grpCompany.Controls.Add(this.lblName);
        this.grpCompany.Controls.Add(this.lblRequiredEmail);
        this.grpCompany.Controls.Add(this.txtName);
        this.grpCompany.Controls.Add(this.lblRequiredPhone);
        this.grpCompany.Controls.Add(this.lblAddress1);
        this.grpCompany.Controls.Add(this.txtAddress1);
        this.grpCompany.Controls.Add(this.lblRequiredState);
        this.grpCompany.Controls.Add(this.lblAddress2);
        this.grpCompany.Controls.Add(this.lblRequiredCity);
        this.grpCompany.Controls.Add(this.txtAddress2);
        this.grpCompany.Controls.Add(this.lblRequiredAddress1);
        this.grpCompany.Controls.Add(this.lblCity);
        this.grpCompany.Controls.Add(this.lblRequiredName);
        this.grpCompany.Controls.Add(this.txtCity);
        this.grpCompany.Controls.Add(this.txtEmail);
        this.grpCompany.Controls.Add(this.lblTaxId);
        this.grpCompany.Controls.Add(this.lblEmail);
        this.grpCompany.Controls.Add(this.txtState);
        this.grpCompany.Controls.Add(this.lblTaxAmount);
        this.grpCompany.Controls.Add(this.txtZip);
        this.grpCompany.Controls.Add(this.txtPhone);
        this.grpCompany.Controls.Add(this.lblPhone);
        this.grpCompany.Location = new System.Drawing.Point(15, 15);
        this.grpCompany.Name = "grpCompany";
        this.grpCompany.Size = new System.Drawing.Size(308, 294);
        this.grpCompany.TabIndex = 25;
        this.grpCompany.TabStop = false;
        this.grpCompany.Text = "Company Information";
        // 
        // btnTaxRateLookup
        // 
        this.btnTaxRateLookup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnTaxRateLookup.Location = new System.Drawing.Point(215, 261);
        this.btnTaxRateLookup.Name = "btnTaxRateLookup";
        this.btnTaxRateLookup.Size = new System.Drawing.Size(82, 23);
        this.btnTaxRateLookup.TabIndex = 34;
        this.btnTaxRateLookup.Text = "Find Rate";
        this.btnTaxRateLookup.UseVisualStyleBackColor = true;
        this.btnTaxRateLookup.Click += new System.EventHandler(this.btnTaxRateLookup_Click);
        // 
        // lblCompanyID
        // 
        this.lblCompanyID.AutoSize = true;
        this.lblCompanyID.Location = new System.Drawing.Point(22, 26);
        this.lblCompanyID.Name = "lblCompanyID";
        this.lblCompanyID.Size = new System.Drawing.Size(47, 13);
        this.lblCompanyID.TabIndex = 31;
        this.lblCompanyID.Text = "Store ID:";
        // 
        // txtCompanyID
        // 
        this.txtCompanyID.Location = new System.Drawing.Point(113, 22);
        this.txtCompanyID.MaxLength = 30;
        this.txtCompanyID.Name = "txtCompanyID";
        this.txtCompanyID.Size = new System.Drawing.Size(184, 20);
        this.txtCompanyID.TabIndex = 0;
        this.txtCompanyID.Tag = "Required";
        // 
        // lblRequiredCompanyID
        // 
        this.lblRequiredCompanyID.AutoSize = true;
        this.lblRequiredCompanyID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredCompanyID.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredCompanyID.Location = new System.Drawing.Point(11, 22);
        this.lblRequiredCompanyID.Name = "lblRequiredCompanyID";
        this.lblRequiredCompanyID.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredCompanyID.TabIndex = 33;
        this.lblRequiredCompanyID.Text = "*";
        // 
        // lblRequiredTaxRate
        // 
        this.lblRequiredTaxRate.AutoSize = true;
        this.lblRequiredTaxRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredTaxRate.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredTaxRate.Location = new System.Drawing.Point(11, 265);
        this.lblRequiredTaxRate.Name = "lblRequiredTaxRate";
        this.lblRequiredTaxRate.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredTaxRate.TabIndex = 30;
        this.lblRequiredTaxRate.Text = "*";
        // 
        // lblPercent
        // 
        this.lblPercent.AutoSize = true;
        this.lblPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblPercent.Location = new System.Drawing.Point(161, 265);
        this.lblPercent.Name = "lblPercent";
        this.lblPercent.Size = new System.Drawing.Size(21, 17);
        this.lblPercent.TabIndex = 29;
        this.lblPercent.Text = "%";
        // 
        // txtTaxRate
        // 
        this.txtTaxRate.Location = new System.Drawing.Point(113, 263);
        this.txtTaxRate.Name = "txtTaxRate";
        this.txtTaxRate.Size = new System.Drawing.Size(42, 20);
        this.txtTaxRate.TabIndex = 10;
        this.txtTaxRate.Tag = "Required";
        this.txtTaxRate.Text = "0";
        this.txtTaxRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // lblTaxRate
        // 
        this.lblTaxRate.AutoSize = true;
        this.lblTaxRate.Location = new System.Drawing.Point(22, 266);
        this.lblTaxRate.Name = "lblTaxRate";
        this.lblTaxRate.Size = new System.Drawing.Size(54, 13);
        this.lblTaxRate.TabIndex = 27;
        this.lblTaxRate.Text = "Tax Rate:";
        // 
        // txtWeb
        // 
        this.txtWeb.Location = new System.Drawing.Point(113, 236);
        this.txtWeb.Name = "txtWeb";
        this.txtWeb.Size = new System.Drawing.Size(184, 20);
        this.txtWeb.TabIndex = 9;
        // 
        // lblWeb
        // 
        this.lblWeb.AutoSize = true;
        this.lblWeb.Location = new System.Drawing.Point(22, 239);
        this.lblWeb.Name = "lblWeb";
        this.lblWeb.Size = new System.Drawing.Size(49, 13);
        this.lblWeb.TabIndex = 25;
        this.lblWeb.Text = "Website:";
        // 
        // lblName
        // 
        this.lblName.AutoSize = true;
        this.lblName.Location = new System.Drawing.Point(22, 52);
        this.lblName.Name = "lblName";
        this.lblName.Size = new System.Drawing.Size(85, 13);
        this.lblName.TabIndex = 0;
        this.lblName.Text = "Company Name:";
        // 
        // lblRequiredEmail
        // 
        this.lblRequiredEmail.AutoSize = true;
        this.lblRequiredEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredEmail.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredEmail.Location = new System.Drawing.Point(11, 212);
        this.lblRequiredEmail.Name = "lblRequiredEmail";
        this.lblRequiredEmail.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredEmail.TabIndex = 24;
        this.lblRequiredEmail.Text = "*";
        // 
        // txtName
        // 
        this.txtName.Location = new System.Drawing.Point(113, 48);
        this.txtName.MaxLength = 50;
        this.txtName.Name = "txtName";
        this.txtName.Size = new System.Drawing.Size(184, 20);
        this.txtName.TabIndex = 1;
        this.txtName.Tag = "Required";
        // 
        // lblRequiredPhone
        // 
        this.lblRequiredPhone.AutoSize = true;
        this.lblRequiredPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredPhone.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredPhone.Location = new System.Drawing.Point(11, 189);
        this.lblRequiredPhone.Name = "lblRequiredPhone";
        this.lblRequiredPhone.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredPhone.TabIndex = 23;
        this.lblRequiredPhone.Text = "*";
        // 
        // lblAddress1
        // 
        this.lblAddress1.AutoSize = true;
        this.lblAddress1.Location = new System.Drawing.Point(22, 78);
        this.lblAddress1.Name = "lblAddress1";
        this.lblAddress1.Size = new System.Drawing.Size(54, 13);
        this.lblAddress1.TabIndex = 2;
        this.lblAddress1.Text = "Address 1:";
        // 
        // lblRequiredZip
        // 
        this.lblRequiredZip.AutoSize = true;
        this.lblRequiredZip.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredZip.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredZip.Location = new System.Drawing.Point(212, 157);
        this.lblRequiredZip.Name = "lblRequiredZip";
        this.lblRequiredZip.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredZip.TabIndex = 22;
        this.lblRequiredZip.Text = "*";
        // 
        // txtAddress1
        // 
        this.txtAddress1.Location = new System.Drawing.Point(113, 74);
        this.txtAddress1.MaxLength = 50;
        this.txtAddress1.Name = "txtAddress1";
        this.txtAddress1.Size = new System.Drawing.Size(184, 20);
        this.txtAddress1.TabIndex = 2;
        this.txtAddress1.Tag = "Required";
        // 
        // lblRequiredState
        // 
        this.lblRequiredState.AutoSize = true;
        this.lblRequiredState.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredState.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredState.Location = new System.Drawing.Point(11, 159);
        this.lblRequiredState.Name = "lblRequiredState";
        this.lblRequiredState.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredState.TabIndex = 21;
        this.lblRequiredState.Text = "*";
        // 
        // lblAddress2
        // 
        this.lblAddress2.AutoSize = true;
        this.lblAddress2.Location = new System.Drawing.Point(22, 105);
        this.lblAddress2.Name = "lblAddress2";
        this.lblAddress2.Size = new System.Drawing.Size(54, 13);
        this.lblAddress2.TabIndex = 4;
        this.lblAddress2.Text = "Address 2:";
        // 
        // lblRequiredCity
        // 
        this.lblRequiredCity.AutoSize = true;
        this.lblRequiredCity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredCity.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredCity.Location = new System.Drawing.Point(11, 130);
        this.lblRequiredCity.Name = "lblRequiredCity";
        this.lblRequiredCity.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredCity.TabIndex = 20;
        this.lblRequiredCity.Text = "*";
        // 
        // txtAddress2
        // 
        this.txtAddress2.Location = new System.Drawing.Point(113, 102);
        this.txtAddress2.MaxLength = 50;
        this.txtAddress2.Name = "txtAddress2";
        this.txtAddress2.Size = new System.Drawing.Size(184, 20);
        this.txtAddress2.TabIndex = 3;
        // 
        // lblRequiredAddress1
        // 
        this.lblRequiredAddress1.AutoSize = true;
        this.lblRequiredAddress1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredAddress1.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredAddress1.Location = new System.Drawing.Point(11, 74);
        this.lblRequiredAddress1.Name = "lblRequiredAddress1";
        this.lblRequiredAddress1.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredAddress1.TabIndex = 19;
        this.lblRequiredAddress1.Text = "*";
        // 
        // lblCity
        // 
        this.lblCity.AutoSize = true;
        this.lblCity.Location = new System.Drawing.Point(22, 132);
        this.lblCity.Name = "lblCity";
        this.lblCity.Size = new System.Drawing.Size(27, 13);
        this.lblCity.TabIndex = 6;
        this.lblCity.Text = "City:";
        // 
        // lblRequiredName
        // 
        this.lblRequiredName.AutoSize = true;
        this.lblRequiredName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredName.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredName.Location = new System.Drawing.Point(11, 48);
        this.lblRequiredName.Name = "lblRequiredName";
        this.lblRequiredName.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredName.TabIndex = 18;
        this.lblRequiredName.Text = "*";
        // 
        // txtCity
        // 
        this.txtCity.Location = new System.Drawing.Point(113, 130);
        this.txtCity.MaxLength = 50;
        this.txtCity.Name = "txtCity";
        this.txtCity.Size = new System.Drawing.Size(184, 20);
        this.txtCity.TabIndex = 4;
        this.txtCity.Tag = "Required";
        // 
        // txtEmail
        // 
        this.txtEmail.Location = new System.Drawing.Point(113, 209);
        this.txtEmail.Name = "txtEmail";
        this.txtEmail.Size = new System.Drawing.Size(184, 20);
        this.txtEmail.TabIndex = 8;
        this.txtEmail.Tag = "Required";
        // 
        // lblTaxId
        // 
        this.lblTaxId.AutoSize = true;
        this.lblTaxId.Location = new System.Drawing.Point(22, 159);
        this.lblTaxId.Name = "lblTaxId";
        this.lblTaxId.Size = new System.Drawing.Size(35, 13);
        this.lblTaxId.TabIndex = 8;
        this.lblTaxId.Text = "ZIP Code";
        // 
        // lblEmail
        // 
        this.lblEmail.AutoSize = true;
        this.lblEmail.Location = new System.Drawing.Point(22, 212);
        this.lblEmail.Name = "lblEmail";
        this.lblEmail.Size = new System.Drawing.Size(35, 13);
        this.lblEmail.TabIndex = 16;
        this.lblEmail.Text = "Email:";
        // 
        // txtState
        // 
        this.txtState.Location = new System.Drawing.Point(113, 156);
        this.txtState.MaxLength = 20;
        this.txtState.Name = "txtState";
        this.txtState.Size = new System.Drawing.Size(30, 20);
        this.txtState.TabIndex = 5;
        this.txtState.Tag = "Required";
        // 
        // lblTaxAmount
        // 
        this.lblTaxAmount.AutoSize = true;
        this.lblTaxAmount.Location = new System.Drawing.Point(190, 161);
        this.lblTaxAmount.Name = "lblTaxAmount";
        this.lblTaxAmount.Size = new System.Drawing.Size(25, 13);
        this.lblTaxAmount.TabIndex = 10;
        this.lblTaxAmount.Text = "Tax Rato:";
        // 
        // txtZip
        // 
        this.txtZip.Location = new System.Drawing.Point(229, 156);
        this.txtZip.MaxLength = 10;
        this.txtZip.Name = "txtZip";
        this.txtZip.Size = new System.Drawing.Size(68, 20);
        this.txtZip.TabIndex = 6;
        this.txtZip.Tag = "Required";
        // 
        // txtPhone
        // 
        this.txtPhone.Location = new System.Drawing.Point(113, 183);
        this.txtPhone.MaxLength = 20;
        this.txtPhone.Name = "txtPhone";
        this.txtPhone.Size = new System.Drawing.Size(184, 20);
        this.txtPhone.TabIndex = 7;
        this.txtPhone.Tag = "Required";
        // 
        // lblPhone
        // 
        this.lblPhone.AutoSize = true;
        this.lblPhone.Location = new System.Drawing.Point(22, 186);
        this.lblPhone.Name = "lblPhone";
        this.lblPhone.Size = new System.Drawing.Size(41, 13);
        this.lblPhone.TabIndex = 12;
        this.lblPhone.Text = "Phone:";
        // 
        // tsHardware
        // 
        this.tsHardware.Controls.Add(this.grpEmail);
        this.tsHardware.Controls.Add(this.grpCashDrawer);
        this.tsHardware.Controls.Add(this.grpReceipt);
        this.tsHardware.Location = new System.Drawing.Point(4, 22);
        this.tsHardware.Name = "tsHardware";
        this.tsHardware.Padding = new System.Windows.Forms.Padding(3);
        this.tsHardware.Size = new System.Drawing.Size(347, 328);
        this.tsHardware.TabIndex = 1;
        this.tsHardware.Text = "Hardware";
        this.tsHardware.UseVisualStyleBackColor = true;
        // 
        // grpEmail
        // 
        this.grpEmail.Controls.Add(this.chkRequireLogin);
        this.grpEmail.Controls.Add(this.lblRequireLogin);
        this.grpEmail.Controls.Add(this.txtSMTPServer);
        this.grpEmail.Controls.Add(this.txtSMTPEmailPassword);
        this.grpEmail.Controls.Add(this.txtSMTPEmailAddress);
        this.grpEmail.Controls.Add(this.lblSMTPServer);
        this.grpEmail.Controls.Add(this.lblSMTPEmailPassword);
        this.grpEmail.Controls.Add(this.lblSMTPEmailAddress);
        this.grpEmail.Location = new System.Drawing.Point(12, 189);
        this.grpEmail.Name = "grpEmail";
        this.grpEmail.Size = new System.Drawing.Size(322, 132);
        this.grpEmail.TabIndex = 30;
        this.grpEmail.TabStop = false;
        this.grpEmail.Text = "Email Settings";
        // 
        // chkRequireLogin
        // 
        this.chkRequireLogin.AutoSize = true;
        this.chkRequireLogin.Location = new System.Drawing.Point(108, 104);
        this.chkRequireLogin.Name = "chkRequireLogin";
        this.chkRequireLogin.Size = new System.Drawing.Size(15, 14);
        this.chkRequireLogin.TabIndex = 3;
        this.chkRequireLogin.UseVisualStyleBackColor = true;
        // 
        // lblRequireLogin
        // 
        this.lblRequireLogin.AutoSize = true;
        this.lblRequireLogin.Location = new System.Drawing.Point(6, 106);
        this.lblRequireLogin.Name = "lblRequireLogin";
        this.lblRequireLogin.Size = new System.Drawing.Size(71, 13);
        this.lblRequireLogin.TabIndex = 6;
        this.lblRequireLogin.Text = "Require Login:";
        // 
        // txtSMTPServer
        // 
        this.txtSMTPServer.Location = new System.Drawing.Point(108, 76);
        this.txtSMTPServer.Name = "txtSMTPServer";
        this.txtSMTPServer.Size = new System.Drawing.Size(204, 20);
        this.txtSMTPServer.TabIndex = 2;
        // 
        // txtSMTPEmailPassword
        // 
        this.txtSMTPEmailPassword.Location = new System.Drawing.Point(108, 50);
        this.txtSMTPEmailPassword.Name = "txtSMTPEmailPassword";
        this.txtSMTPEmailPassword.Size = new System.Drawing.Size(204, 20);
        this.txtSMTPEmailPassword.TabIndex = 1;
        // 
        // txtSMTPEmailAddress
        // 
        this.txtSMTPEmailAddress.Location = new System.Drawing.Point(108, 23);
        this.txtSMTPEmailAddress.Name = "txtSMTPEmailAddress";
        this.txtSMTPEmailAddress.Size = new System.Drawing.Size(204, 20);
        this.txtSMTPEmailAddress.TabIndex = 0;
        // 
        // lblSMTPServer
        // 
        this.lblSMTPServer.AutoSize = true;
        this.lblSMTPServer.Location = new System.Drawing.Point(6, 80);
        this.lblSMTPServer.Name = "lblSMTPServer";
        this.lblSMTPServer.Size = new System.Drawing.Size(72, 13);
        this.lblSMTPServer.TabIndex = 2;
        this.lblSMTPServer.Text = "SMTP Server:";
        // 
        // lblSMTPEmailPassword
        // 
        this.lblSMTPEmailPassword.AutoSize = true;
        this.lblSMTPEmailPassword.Location = new System.Drawing.Point(7, 54);
        this.lblSMTPEmailPassword.Name = "lblSMTPEmailPassword";
        this.lblSMTPEmailPassword.Size = new System.Drawing.Size(77, 13);
        this.lblSMTPEmailPassword.TabIndex = 1;
        this.lblSMTPEmailPassword.Text = "Email Password:";
        // 
        // lblSMTPEmailAddress
        // 
        this.lblSMTPEmailAddress.AutoSize = true;
        this.lblSMTPEmailAddress.Location = new System.Drawing.Point(6, 26);
        this.lblSMTPEmailAddress.Name = "lblSMTPEmailAddress";
        this.lblSMTPEmailAddress.Size = new System.Drawing.Size(78, 13);
        this.lblSMTPEmailAddress.TabIndex = 0;
        this.lblSMTPEmailAddress.Text = "Email Address:";
        // 
        // grpCashDrawer
        // 
        this.grpCashDrawer.Controls.Add(this.lblOffsetCurrency);
        this.grpCashDrawer.Controls.Add(this.txtDrawerOffset);
        this.grpCashDrawer.Controls.Add(this.lblDrawerOffset);
        this.grpCashDrawer.Controls.Add(this.lblLimitCurrency);
        this.grpCashDrawer.Controls.Add(this.txtDrawerLimit);
        this.grpCashDrawer.Controls.Add(this.lblDrawerLimit);
        this.grpCashDrawer.Location = new System.Drawing.Point(12, 124);
        this.grpCashDrawer.Name = "grpCashDrawer";
        this.grpCashDrawer.Size = new System.Drawing.Size(322, 51);
        this.grpCashDrawer.TabIndex = 29;
        this.grpCashDrawer.TabStop = false;
        this.grpCashDrawer.Text = "Cash Drawer";
        // 
        // lblOffsetCurrency
        // 
        this.lblOffsetCurrency.AutoSize = true;
        this.lblOffsetCurrency.Location = new System.Drawing.Point(256, 23);
        this.lblOffsetCurrency.Name = "lblOffsetCurrency";
        this.lblOffsetCurrency.Size = new System.Drawing.Size(13, 13);
        this.lblOffsetCurrency.TabIndex = 7;
        this.lblOffsetCurrency.Text = "$";
        // 
        // txtDrawerOffset
        // 
        this.txtDrawerOffset.Location = new System.Drawing.Point(270, 20);
        this.txtDrawerOffset.Name = "txtDrawerOffset";
        this.txtDrawerOffset.Size = new System.Drawing.Size(42, 20);
        this.txtDrawerOffset.TabIndex = 1;
        this.txtDrawerOffset.Text = "0";
        this.txtDrawerOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // lblDrawerOffset
        // 
        this.lblDrawerOffset.AutoSize = true;
        this.lblDrawerOffset.Location = new System.Drawing.Point(172, 23);
        this.lblDrawerOffset.Name = "lblDrawerOffset";
        this.lblDrawerOffset.Size = new System.Drawing.Size(86, 13);
        this.lblDrawerOffset.TabIndex = 5;
        this.lblDrawerOffset.Text = "Allowable Offset:";
        // 
        // lblLimitCurrency
        // 
        this.lblLimitCurrency.AutoSize = true;
        this.lblLimitCurrency.Location = new System.Drawing.Point(73, 22);
        this.lblLimitCurrency.Name = "lblLimitCurrency";
        this.lblLimitCurrency.Size = new System.Drawing.Size(13, 13);
        this.lblLimitCurrency.TabIndex = 4;
        this.lblLimitCurrency.Text = "$";
        // 
        // txtDrawerLimit
        // 
        this.txtDrawerLimit.Location = new System.Drawing.Point(87, 19);
        this.txtDrawerLimit.Name = "txtDrawerLimit";
        this.txtDrawerLimit.Size = new System.Drawing.Size(54, 20);
        this.txtDrawerLimit.TabIndex = 0;
        this.txtDrawerLimit.Text = "0";
        this.txtDrawerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // lblDrawerLimit
        // 
        this.lblDrawerLimit.AutoSize = true;
        this.lblDrawerLimit.Location = new System.Drawing.Point(6, 23);
        this.lblDrawerLimit.Name = "lblDrawerLimit";
        this.lblDrawerLimit.Size = new System.Drawing.Size(64, 13);
        this.lblDrawerLimit.TabIndex = 2;
        this.lblDrawerLimit.Text = "Drawer Limit:";
        // 
        // grpReceipt
        // 
        this.grpReceipt.Controls.Add(this.cbxReceiptPaperType);
        this.grpReceipt.Controls.Add(this.lblReceiptPaperType);
        this.grpReceipt.Controls.Add(this.lblRequiredPaperType);
        this.grpReceipt.Controls.Add(this.cbxReceiptPrinter);
        this.grpReceipt.Controls.Add(this.lblReceiptCopies);
        this.grpReceipt.Controls.Add(this.txtReceiptCopies);
        this.grpReceipt.Controls.Add(this.lblRequiredCopies);
        this.grpReceipt.Controls.Add(this.lblReceiptPrinter);
        this.grpReceipt.Controls.Add(this.lblRequiredPrinter);
        this.grpReceipt.Location = new System.Drawing.Point(12, 8);
        this.grpReceipt.Name = "grpReceipt";
        this.grpReceipt.Size = new System.Drawing.Size(322, 103);
        this.grpReceipt.TabIndex = 27;
        this.grpReceipt.TabStop = false;
        this.grpReceipt.Text = "Receipt Printer";
        // 
        // cbxReceiptPaperType
        // 
        this.cbxReceiptPaperType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbxReceiptPaperType.FormattingEnabled = true;
        this.cbxReceiptPaperType.Items.AddRange(new object[] {
        "Standard",
        "Narrow"});
        this.cbxReceiptPaperType.Location = new System.Drawing.Point(108, 71);
        this.cbxReceiptPaperType.Name = "cbxReceiptPaperType";
        this.cbxReceiptPaperType.Size = new System.Drawing.Size(121, 21);
        this.cbxReceiptPaperType.TabIndex = 2;
        this.cbxReceiptPaperType.Tag = "Required";
        // 
        // lblReceiptPaperType
        // 
        this.lblReceiptPaperType.AutoSize = true;
        this.lblReceiptPaperType.Location = new System.Drawing.Point(17, 74);
        this.lblReceiptPaperType.Name = "lblReceiptPaperType";
        this.lblReceiptPaperType.Size = new System.Drawing.Size(68, 13);
        this.lblReceiptPaperType.TabIndex = 28;
        this.lblReceiptPaperType.Text = "Paper Size:";
        // 
        // lblRequiredPaperType
        // 
        this.lblRequiredPaperType.AutoSize = true;
        this.lblRequiredPaperType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredPaperType.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredPaperType.Location = new System.Drawing.Point(6, 72);
        this.lblRequiredPaperType.Name = "lblRequiredPaperType";
        this.lblRequiredPaperType.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredPaperType.TabIndex = 27;
        this.lblRequiredPaperType.Text = "*";
        // 
        // cbxReceiptPrinter
        // 
        this.cbxReceiptPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbxReceiptPrinter.FormattingEnabled = true;
        this.cbxReceiptPrinter.Location = new System.Drawing.Point(108, 15);
        this.cbxReceiptPrinter.Name = "cbxReceiptPrinter";
        this.cbxReceiptPrinter.Size = new System.Drawing.Size(198, 21);
        this.cbxReceiptPrinter.TabIndex = 0;
        this.cbxReceiptPrinter.Tag = "Required";
        // 
        // lblReceiptCopies
        // 
        this.lblReceiptCopies.AutoSize = true;
        this.lblReceiptCopies.Location = new System.Drawing.Point(17, 48);
        this.lblReceiptCopies.Name = "lblReceiptCopies";
        this.lblReceiptCopies.Size = new System.Drawing.Size(82, 13);
        this.lblReceiptCopies.TabIndex = 22;
        this.lblReceiptCopies.Text = "Receipt Copies:";
        // 
        // txtReceiptCopies
        // 
        this.txtReceiptCopies.Location = new System.Drawing.Point(108, 45);
        this.txtReceiptCopies.Name = "txtReceiptCopies";
        this.txtReceiptCopies.Size = new System.Drawing.Size(33, 20);
        this.txtReceiptCopies.TabIndex = 1;
        this.txtReceiptCopies.Tag = "Required";
        this.txtReceiptCopies.Text = "1";
        // 
        // lblRequiredCopies
        // 
        this.lblRequiredCopies.AutoSize = true;
        this.lblRequiredCopies.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredCopies.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredCopies.Location = new System.Drawing.Point(6, 46);
        this.lblRequiredCopies.Name = "lblRequiredCopies";
        this.lblRequiredCopies.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredCopies.TabIndex = 24;
        this.lblRequiredCopies.Text = "*";
        // 
        // lblReceiptPrinter
        // 
        this.lblReceiptPrinter.AutoSize = true;
        this.lblReceiptPrinter.Location = new System.Drawing.Point(17, 22);
        this.lblReceiptPrinter.Name = "lblReceiptPrinter";
        this.lblReceiptPrinter.Size = new System.Drawing.Size(80, 13);
        this.lblReceiptPrinter.TabIndex = 19;
        this.lblReceiptPrinter.Text = "Receipt Printer:";
        // 
        // lblRequiredPrinter
        // 
        this.lblRequiredPrinter.AutoSize = true;
        this.lblRequiredPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredPrinter.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredPrinter.Location = new System.Drawing.Point(6, 20);
        this.lblRequiredPrinter.Name = "lblRequiredPrinter";
        this.lblRequiredPrinter.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredPrinter.TabIndex = 21;
        this.lblRequiredPrinter.Text = "*";
        // 
        // tsBackup
        // 
        this.tsBackup.Controls.Add(this.grpOnlineBackup);
        this.tsBackup.Controls.Add(this.grpAutoBackup);
        this.tsBackup.Location = new System.Drawing.Point(4, 22);
        this.tsBackup.Name = "tsBackup";
        this.tsBackup.Padding = new System.Windows.Forms.Padding(3);
        this.tsBackup.Size = new System.Drawing.Size(347, 328);
        this.tsBackup.TabIndex = 3;
        this.tsBackup.Text = "Backup";
        this.tsBackup.UseVisualStyleBackColor = true;
        // 
        // grpOnlineBackup
        // 
        this.grpOnlineBackup.Controls.Add(this.btnVerifyOnlineBackup);
        this.grpOnlineBackup.Controls.Add(this.lnkGoPremium);
        this.grpOnlineBackup.Controls.Add(this.lblOnlineBackupInfo);
        this.grpOnlineBackup.Controls.Add(this.txtOnlineBackupPassword);
        this.grpOnlineBackup.Controls.Add(this.lblOnlineBackupPassword);
        this.grpOnlineBackup.Controls.Add(this.txtOnlineBackupUsername);
        this.grpOnlineBackup.Controls.Add(this.chkOnlineBackup);
        this.grpOnlineBackup.Controls.Add(this.lblOnlineBackupUsername);
        this.grpOnlineBackup.Location = new System.Drawing.Point(16, 137);
        this.grpOnlineBackup.Name = "grpOnlineBackup";
        this.grpOnlineBackup.Size = new System.Drawing.Size(315, 184);
        this.grpOnlineBackup.TabIndex = 7;
        this.grpOnlineBackup.TabStop = false;
        this.grpOnlineBackup.Text = "Online Backup";
        // 
        // btnVerifyOnlineBackup
        // 
        this.btnVerifyOnlineBackup.Location = new System.Drawing.Point(243, 144);
        this.btnVerifyOnlineBackup.Name = "btnVerifyOnlineBackup";
        this.btnVerifyOnlineBackup.Size = new System.Drawing.Size(66, 23);
        this.btnVerifyOnlineBackup.TabIndex = 9;
        this.btnVerifyOnlineBackup.Text = "Verify";
        this.btnVerifyOnlineBackup.UseVisualStyleBackColor = true;
        this.btnVerifyOnlineBackup.Click += new System.EventHandler(this.btnVerifyOnlineBackup_Click);
        // 
        // lnkGoPremium
        // 
        this.lnkGoPremium.AutoSize = true;
        this.lnkGoPremium.Location = new System.Drawing.Point(240, 98);
        this.lnkGoPremium.Name = "lnkGoPremium";
        this.lnkGoPremium.Size = new System.Drawing.Size(60, 13);
        this.lnkGoPremium.TabIndex = 1;
        this.lnkGoPremium.TabStop = true;
        this.lnkGoPremium.Text = "Go Premium";
        this.lnkGoPremium.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGoPremium_LinkClicked);
        // 
        // lblOnlineBackupInfo
        // 
        this.lblOnlineBackupInfo.Location = new System.Drawing.Point(20, 42);
        this.lblOnlineBackupInfo.Name = "lblOnlineBackupInfo";
        this.lblOnlineBackupInfo.Size = new System.Drawing.Size(274, 61);
        this.lblOnlineBackupInfo.TabIndex = 8;
        this.lblOnlineBackupInfo.Text = resources.GetString("lblOnlineBackupInfo.Text");
        // 
        // txtOnlineBackupPassword
        // 
        this.txtOnlineBackupPassword.BackColor = System.Drawing.Color.White;
        this.txtOnlineBackupPassword.Enabled = false;
        this.txtOnlineBackupPassword.Location = new System.Drawing.Point(74, 148);
        this.txtOnlineBackupPassword.Name = "txtOnlineBackupPassword";
        this.txtOnlineBackupPassword.Size = new System.Drawing.Size(155, 20);
        this.txtOnlineBackupPassword.TabIndex = 3;
        this.txtOnlineBackupPassword.TextChanged += new System.EventHandler(this.txtOnlineBackupLogin_TextChanged);
        // 
        // lblOnlineBackupPassword
        // 
        this.lblOnlineBackupPassword.AutoSize = true;
        this.lblOnlineBackupPassword.Location = new System.Drawing.Point(10, 151);
        this.lblOnlineBackupPassword.Name = "lblOnlineBackupPassword";
        this.lblOnlineBackupPassword.Size = new System.Drawing.Size(56, 13);
        this.lblOnlineBackupPassword.TabIndex = 6;
        this.lblOnlineBackupPassword.Text = "Password:";
        // 
        // txtOnlineBackupUsername
        // 
        this.txtOnlineBackupUsername.BackColor = System.Drawing.Color.White;
        this.txtOnlineBackupUsername.Enabled = false;
        this.txtOnlineBackupUsername.Location = new System.Drawing.Point(74, 122);
        this.txtOnlineBackupUsername.Name = "txtOnlineBackupUsername";
        this.txtOnlineBackupUsername.Size = new System.Drawing.Size(155, 20);
        this.txtOnlineBackupUsername.TabIndex = 2;
        this.txtOnlineBackupUsername.TextChanged += new System.EventHandler(this.txtOnlineBackupLogin_TextChanged);
        // 
        // chkOnlineBackup
        // 
        this.chkOnlineBackup.AutoSize = true;
        this.chkOnlineBackup.Location = new System.Drawing.Point(9, 19);
        this.chkOnlineBackup.Name = "chkOnlineBackup";
        this.chkOnlineBackup.Size = new System.Drawing.Size(59, 17);
        this.chkOnlineBackup.TabIndex = 0;
        this.chkOnlineBackup.Text = "Enable";
        this.chkOnlineBackup.UseVisualStyleBackColor = true;
        this.chkOnlineBackup.CheckedChanged += new System.EventHandler(this.chkOnlineBackup_CheckedChanged);
        // 
        // lblOnlineBackupUsername
        // 
        this.lblOnlineBackupUsername.AutoSize = true;
        this.lblOnlineBackupUsername.Location = new System.Drawing.Point(10, 125);
        this.lblOnlineBackupUsername.Name = "lblOnlineBackupUsername";
        this.lblOnlineBackupUsername.Size = new System.Drawing.Size(58, 13);
        this.lblOnlineBackupUsername.TabIndex = 3;
        this.lblOnlineBackupUsername.Text = "Username:";
        // 
        // grpAutoBackup
        // 
        this.grpAutoBackup.Controls.Add(this.cbxBackupTime);
        this.grpAutoBackup.Controls.Add(this.lblBackupTime);
        this.grpAutoBackup.Controls.Add(this.btnBrowseBackup);
        this.grpAutoBackup.Controls.Add(this.txtBackupPath);
        this.grpAutoBackup.Controls.Add(this.chkAutoBackup);
        this.grpAutoBackup.Controls.Add(this.lblBackupPath);
        this.grpAutoBackup.Location = new System.Drawing.Point(16, 17);
        this.grpAutoBackup.Name = "grpAutoBackup";
        this.grpAutoBackup.Size = new System.Drawing.Size(315, 114);
        this.grpAutoBackup.TabIndex = 3;
        this.grpAutoBackup.TabStop = false;
        this.grpAutoBackup.Text = "Automatic Backup";
        // 
        // cbxBackupTime
        // 
        this.cbxBackupTime.FormattingEnabled = true;
        this.cbxBackupTime.Location = new System.Drawing.Point(103, 73);
        this.cbxBackupTime.Name = "cbxBackupTime";
        this.cbxBackupTime.Size = new System.Drawing.Size(126, 21);
        this.cbxBackupTime.TabIndex = 3;
        // 
        // lblBackupTime
        // 
        this.lblBackupTime.AutoSize = true;
        this.lblBackupTime.Location = new System.Drawing.Point(12, 80);
        this.lblBackupTime.Name = "lblBackupTime";
        this.lblBackupTime.Size = new System.Drawing.Size(73, 13);
        this.lblBackupTime.TabIndex = 7;
        this.lblBackupTime.Text = "Backup Time:";
        // 
        // btnBrowseBackup
        // 
        this.btnBrowseBackup.Enabled = false;
        this.btnBrowseBackup.Location = new System.Drawing.Point(242, 45);
        this.btnBrowseBackup.Name = "btnBrowseBackup";
        this.btnBrowseBackup.Size = new System.Drawing.Size(58, 23);
        this.btnBrowseBackup.TabIndex = 2;
        this.btnBrowseBackup.Text = "Browse";
        this.btnBrowseBackup.UseVisualStyleBackColor = true;
        this.btnBrowseBackup.Click += new System.EventHandler(this.btnBrowseBackup_Click);
        // 
        // txtBackupPath
        // 
        this.txtBackupPath.BackColor = System.Drawing.Color.White;
        this.txtBackupPath.Enabled = false;
        this.txtBackupPath.Location = new System.Drawing.Point(103, 47);
        this.txtBackupPath.Name = "txtBackupPath";
        this.txtBackupPath.ReadOnly = true;
        this.txtBackupPath.Size = new System.Drawing.Size(126, 20);
        this.txtBackupPath.TabIndex = 1;
        // 
        // chkAutoBackup
        // 
        this.chkAutoBackup.AutoSize = true;
        this.chkAutoBackup.Location = new System.Drawing.Point(9, 19);
        this.chkAutoBackup.Name = "chkAutoBackup";
        this.chkAutoBackup.Size = new System.Drawing.Size(59, 17);
        this.chkAutoBackup.TabIndex = 0;
        this.chkAutoBackup.Text = "Enable";
        this.chkAutoBackup.UseVisualStyleBackColor = true;
        this.chkAutoBackup.CheckedChanged += new System.EventHandler(this.chkAutoBackup_CheckedChanged);
        // 
        // lblBackupPath
        // 
        this.lblBackupPath.AutoSize = true;
        this.lblBackupPath.Location = new System.Drawing.Point(10, 50);
        this.lblBackupPath.Name = "lblBackupPath";
        this.lblBackupPath.Size = new System.Drawing.Size(87, 13);
        this.lblBackupPath.TabIndex = 3;
        this.lblBackupPath.Text = "Backup Location:";
        // 
        // btnOK
        // 
        this.btnOK.Location = new System.Drawing.Point(205, 369);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(75, 30);
        this.btnOK.TabIndex = 0;
        this.btnOK.Text = "Save";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // lblRequiredNote
        // 
        this.lblRequiredNote.AutoSize = true;
        this.lblRequiredNote.Location = new System.Drawing.Point(25, 378);
        this.lblRequiredNote.Name = "lblRequiredNote";
        this.lblRequiredNote.Size = new System.Drawing.Size(72, 13);
        this.lblRequiredNote.TabIndex = 31;
        this.lblRequiredNote.Text = "Required field";
        // 
        // lblRequiredMarker
        // 
        this.lblRequiredMarker.AutoSize = true;
        this.lblRequiredMarker.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRequiredMarker.ForeColor = System.Drawing.Color.Red;
        this.lblRequiredMarker.Location = new System.Drawing.Point(10, 381);
        this.lblRequiredMarker.Name = "lblRequiredMarker";
        this.lblRequiredMarker.Size = new System.Drawing.Size(14, 16);
        this.lblRequiredMarker.TabIndex = 32;
        this.lblRequiredMarker.Text = "*";
        // 
        // btnCancel
        // 
        this.btnCancel.Location = new System.Drawing.Point(286, 369);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(75, 30);
        this.btnCancel.TabIndex = 33;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // CompanySettingsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(373, 409);
        this.ControlBox = false;
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.lblRequiredMarker);
        this.Controls.Add(this.lblRequiredNote);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.tabControl);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "CompanySettingsForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Company Settings";
        this.Load += new System.EventHandler(this.Company_Load);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Company_FormClosing);
        this.tabControl.ResumeLayout(false);
        this.tabCompany.ResumeLayout(false);
        this.grpCompany.ResumeLayout(false);
        this.grpCompany.PerformLayout();
        this.tsHardware.ResumeLayout(false);
        this.grpEmail.ResumeLayout(false);
        this.grpEmail.PerformLayout();
        this.grpCashDrawer.ResumeLayout(false);
        this.grpCashDrawer.PerformLayout();
        this.grpReceipt.ResumeLayout(false);
        this.grpReceipt.PerformLayout();
        this.tsBackup.ResumeLayout(false);
        this.grpOnlineBackup.ResumeLayout(false);
        this.grpOnlineBackup.PerformLayout();
        this.grpAutoBackup.ResumeLayout(false);
        this.grpAutoBackup.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabCompany;
    private System.Windows.Forms.GroupBox grpCompany;
    private System.Windows.Forms.Label lblRequiredTaxRate;
    private System.Windows.Forms.Label lblPercent;
    private System.Windows.Forms.TextBox txtTaxRate;
    private System.Windows.Forms.Label lblTaxRate;
    private System.Windows.Forms.TextBox txtWeb;
    private System.Windows.Forms.Label lblWeb;
    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.Label lblRequiredEmail;
    private System.Windows.Forms.TextBox txtName;
    private System.Windows.Forms.Label lblRequiredPhone;
    private System.Windows.Forms.Label lblAddress1;
    private System.Windows.Forms.Label lblRequiredZip;
    private System.Windows.Forms.TextBox txtAddress1;
    private System.Windows.Forms.Label lblRequiredState;
    private System.Windows.Forms.Label lblAddress2;
    private System.Windows.Forms.Label lblRequiredCity;
    private System.Windows.Forms.TextBox txtAddress2;
    private System.Windows.Forms.Label lblRequiredAddress1;
    private System.Windows.Forms.Label lblCity;
    private System.Windows.Forms.Label lblRequiredName;
    private System.Windows.Forms.TextBox txtCity;
    private System.Windows.Forms.TextBox txtEmail;
    private System.Windows.Forms.Label lblTaxId;
    private System.Windows.Forms.Label lblEmail;
    private System.Windows.Forms.TextBox txtState;
    private System.Windows.Forms.Label lblTaxAmount;
    private System.Windows.Forms.TextBox txtZip;
    private System.Windows.Forms.TextBox txtPhone;
    private System.Windows.Forms.Label lblPhone;
    private System.Windows.Forms.TabPage tsHardware;
    private System.Windows.Forms.GroupBox grpCashDrawer;
    private System.Windows.Forms.Label lblOffsetCurrency;
    private System.Windows.Forms.TextBox txtDrawerOffset;
    private System.Windows.Forms.Label lblDrawerOffset;
    private System.Windows.Forms.Label lblLimitCurrency;
    private System.Windows.Forms.TextBox txtDrawerLimit;
    private System.Windows.Forms.Label lblDrawerLimit;
    private System.Windows.Forms.GroupBox grpReceipt;
    private System.Windows.Forms.ComboBox cbxReceiptPaperType;
    private System.Windows.Forms.Label lblReceiptPaperType;
    private System.Windows.Forms.Label lblRequiredPaperType;
    private System.Windows.Forms.ComboBox cbxReceiptPrinter;
    private System.Windows.Forms.Label lblReceiptCopies;
    private System.Windows.Forms.TextBox txtReceiptCopies;
    private System.Windows.Forms.Label lblRequiredCopies;
    private System.Windows.Forms.Label lblReceiptPrinter;
    private System.Windows.Forms.Label lblRequiredPrinter;
    private System.Windows.Forms.TabPage tsBackup;
    private System.Windows.Forms.GroupBox grpAutoBackup;
    private System.Windows.Forms.Button btnBrowseBackup;
    private System.Windows.Forms.TextBox txtBackupPath;
    private System.Windows.Forms.CheckBox chkAutoBackup;
    private System.Windows.Forms.Label lblBackupPath;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Label lblRequiredNote;
    private System.Windows.Forms.Label lblRequiredMarker;
    private System.Windows.Forms.GroupBox grpEmail;
    private System.Windows.Forms.CheckBox chkRequireLogin;
    private System.Windows.Forms.Label lblRequireLogin;
    private System.Windows.Forms.TextBox txtSMTPServer;
    private System.Windows.Forms.TextBox txtSMTPEmailPassword;
    private System.Windows.Forms.TextBox txtSMTPEmailAddress;
    private System.Windows.Forms.Label lblSMTPServer;
    private System.Windows.Forms.Label lblSMTPEmailPassword;
    private System.Windows.Forms.Label lblSMTPEmailAddress;
    private System.Windows.Forms.GroupBox grpOnlineBackup;
    private System.Windows.Forms.TextBox txtOnlineBackupPassword;
    private System.Windows.Forms.Label lblOnlineBackupPassword;
    private System.Windows.Forms.TextBox txtOnlineBackupUsername;
    private System.Windows.Forms.CheckBox chkOnlineBackup;
    private System.Windows.Forms.Label lblOnlineBackupUsername;
    private System.Windows.Forms.Label lblOnlineBackupInfo;
    private System.Windows.Forms.LinkLabel lnkGoPremium;
    private System.Windows.Forms.Label lblBackupTime;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    private System.Windows.Forms.ComboBox cbxBackupTime;
    private System.Windows.Forms.Label lblCompanyID;
    private System.Windows.Forms.TextBox txtCompanyID;
    private System.Windows.Forms.Label lblRequiredCompanyID;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnTaxRateLookup;
    private System.Windows.Forms.Button btnVerifyOnlineBackup;
}
