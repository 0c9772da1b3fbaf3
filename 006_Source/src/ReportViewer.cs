/*
 * Loads a named layout from REPORT.xml in the application's startup folder into a C1Report, binds
 * it to data, and then either prints or emails it as a receipt or shows it in an on-screen
 * preview. The Load handler picks the path from reportType. PrintReceipt binds order or report
 * data, prints or emails, and closes the form. ShowReport binds report data, fills the header and
 * footer, and hands the document to the preview control. After a report has loaded, the page count
 * fills the page combo box, whose selection moves the preview's start page.
 */
namespace TORVORIX.Reports
{
    using C1.Win.C1Report;
    using C1.Win.C1Sizer;
    using TORVORIX.Business;
    using TORVORIX.Common;
    using static TORVORIX.Common.DataObjects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    public class ReportViewer : Form
    {
        private IContainer components;
        private C1SizerLight c1SizerLight1;
        private Button btnPrint;
        private Button btnClose;
        private PrintPreviewControl printPreviewControl;
        private C1Report c1Report1;
        private PrintDocument printDocument;
        private PrintDialog printDialog;
        private Label label1;
        private ComboBox cmbPageNbr;
        /// <summary>
        /// When a receipt is printed and this list is non-null, its first entry's Value ("SI" or
        /// "SO") picks the layout, so the list must hold at least one entry. When a report is
        /// shown, every entry's Value is parsed as a date for the header labels.
        /// </summary>
        public List<TORVORIX.Common.DataObjects.Parameter> Parms;
        /// <summary>
        /// Passed to GetOrderData for the main receipt recordset and to GetOrderDetailData for
        /// every receipt subreport.
        /// </summary>
        private Order order;
        private ReceiptManager _orders = new ReceiptManager();
        private ReportManager _reports = new ReportManager();
        /// <summary>
        /// Shown by ShowReport, then hidden and disposed at the end of the Load handler, so it can
        /// only be used once per form.
        /// </summary>
        private WaitScreen waitScreen = new WaitScreen();
        /// <summary>
        /// PrintReceipt can rewrite this to "ORC201C" or "ORC201R", which switches its data source
        /// from order data to report data.
        /// </summary>
        private string reportName = string.Empty;
        private string sReportTitle = string.Empty;
        private int PageCount;
        private string reportType = string.Empty;
        /// <summary>
        /// Set to true only when ShowReport reaches its end. Its early returns leave it false, so
        /// the page list is never built for a report that failed.
        /// </summary>
        private bool initialLoad = false;

        /// <summary>
        /// reportType selects the path taken in the Load handler: "ORDER" or empty prints a
        /// receipt, and "REPORT" shows a preview. The connection string is set here, and ShowReport
        /// assigns it again after loading a layout.
        /// </summary>
        public ReportViewer(Order order, string reportName, string reportType, List<TORVORIX.Common.DataObjects.Parameter> parms)
        {
            this.InitializeComponent();
            this.c1Report1.DataSource.ConnectionString = Utility.ConnectionString;
            this.reportName = reportName;
            this.reportType = reportType;
            this.order = order;
            this.Parms = parms;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The report definition read from resources is replaced as soon as a layout is loaded from
        /// REPORT.xml. This method also wires the Load, button and page-combo events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ReportViewer));
            this.c1SizerLight1 = new C1SizerLight(this.components);
            this.btnPrint = new Button();
            this.btnClose = new Button();
            this.printPreviewControl = new PrintPreviewControl();
            this.c1Report1 = new C1Report();
            this.printDocument = new PrintDocument();
            this.printDialog = new PrintDialog();
            this.label1 = new Label();
            this.cmbPageNbr = new ComboBox();
            this.c1SizerLight1.BeginInit();
            this.c1Report1.BeginInit();
            base.SuspendLayout();
            this.btnPrint.Location = new Point(0x2b9, 0x211);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(0x4b, 0x17);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            this.btnClose.Location = new Point(0x268, 0x211);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(0x4b, 0x17);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.printPreviewControl.Location = new Point(12, 12);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new Size(760, 0x1f6);
            this.printPreviewControl.TabIndex = 4;
            this.printPreviewControl.UseAntiAlias = true;
            this.c1Report1.ReportDefinition = manager.GetString("c1Report1.ReportDefinition");
            this.c1Report1.ReportName = "c1Report1";
            this.printDialog.UseEXDialog = true;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 0x211);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x23, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Page:";
            this.cmbPageNbr.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPageNbr.FormattingEnabled = true;
            this.cmbPageNbr.Location = new Point(0x36, 0x20e);
            this.cmbPageNbr.Name = "cmbPageNbr";
            this.cmbPageNbr.Size = new Size(0x2c, 0x15);
            this.cmbPageNbr.TabIndex = 6;
            this.cmbPageNbr.SelectedIndexChanged += new EventHandler(this.cmbPageNbr_SelectedIndexChanged);
            this.c1SizerLight1.SetAutoResize(this, true);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x310, 0x234);
            base.Controls.Add(this.cmbPageNbr);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.printPreviewControl);
            base.Controls.Add(this.btnPrint);
            base.Controls.Add(this.btnClose);
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.Name = "ReportViewer";
            this.Text = "Report Viewer";
            base.Load += new EventHandler(this.ReportViewer_Load);
            this.c1SizerLight1.EndInit();
            this.c1Report1.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void ReportViewer_Load(object sender, EventArgs e)
        {
            // The form stays hidden while a receipt prints or a report is built. It becomes
            // visible further down only if the preview received a document.
            this.Visible = false;
            if (File.Exists(Application.StartupPath + @"\REPORT.xml"))
            {
                // An empty reportType is treated the same as "ORDER".
                if (this.reportType == "ORDER" || this.reportType.Length == 0)
                {
                    this.PrintReceipt();
                }
                else if (this.reportType == "REPORT")
                {
                    this.ShowReport();
                }
            }
            else
            {
                MessageBox.Show("REPORT.xml is missing!");
                base.Close();
            }
            // The page list is built only after ShowReport completed, because initialLoad is false
            // after any of its early returns.
            if ((this.reportType == "REPORT") && this.initialLoad)
            {
                this.PageCount = this.GetPageCount();
                // Items are added only while the list is empty. Setting SelectedIndex to 0 raises
                // SelectedIndexChanged, but that handler does nothing while the form is hidden, so
                // the preview keeps its default first page.
                if (this.cmbPageNbr.Items.Count == 0)
                {
                    for (int i = 1; i <= this.PageCount; i++)
                    {
                        this.cmbPageNbr.Items.Add(i.ToString());
                    }
                }
                this.cmbPageNbr.SelectedIndex = 0;
            }
            // A null Document means no report reached the preview, so the form is never shown.
            if (this.printPreviewControl.Document != null)
            {
                this.Visible = true;
                base.WindowState = FormWindowState.Maximized;
                this.printPreviewControl.Zoom = 1.0;
            }
            this.waitScreen.Hide();
            this.waitScreen.Dispose();
        }

        /// <summary>
        /// The layout name depends on three tests in order: Utility.UseAccountNumber, whether the
        /// paper type is "THERMAL", and then Parms[0].Value "SI" or "SO", or reportName "ORC-201".
        /// For example, with account numbers on, thermal paper, null Parms and "ORC-201", the
        /// layout is "ORC-201R" and reportName becomes "ORC201C". Without account numbers,
        /// "ORC-201" has no layout of its own.
        /// </summary>
        private void PrintReceipt()
        {
            if (Utility.UseAccountNumber)
            {
                if (Settings.ReceiptPaperType == "THERMAL")
                {
                    if ((this.Parms != null) && (this.Parms[0].Value == "SI"))
                    {
                        this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "ASI-301C");
                    }
                    else if ((this.Parms != null) && (this.Parms[0].Value == "SO"))
                    {
                        this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "SHOWTHERMALWithActNo");
                    }
                    else if (this.reportName == "ORC-201")
                    {
                        this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "ORC-201R");
                        // After this rename, the data step below fetches report data for "ORC201C"
                        // instead of order data.
                        this.reportName = "ORC201C";
                    }
                    else
                    {
                        this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "ShowThermalprintWithActNo");
                    }
                }
                else if ((this.Parms != null) && (this.Parms[0].Value == "SI"))
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_ShowASI-301R");
                }
                else if ((this.Parms != null) && (this.Parms[0].Value == "SO"))
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_ShowASI-301P");
                }
                else if (this.reportName == "ORC-201")
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_ShowOrderConfirmationWithActNo");
                    this.reportName = "ORC201R";
                }
                else
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_ShowOPrintWithActNo");
                }
            }
            else if (Settings.ReceiptPaperType == "THERMAL")
            {
                if ((this.Parms != null) && (this.Parms[0].Value == "SI"))
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "ASI-301");
                }
                else if ((this.Parms != null) && (this.Parms[0].Value == "SO"))
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "OrderConfirmationPrint");
                }
                else
                {
                    this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "ShowThermalprint");
                }
            }
            else if ((this.Parms != null) && (this.Parms[0].Value == "SI"))
            {
                this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_ShowASI-301");
            }
            else if ((this.Parms != null) && (this.Parms[0].Value == "SO"))
            {
                this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_OrderConfirmationPrint");
            }
            else
            {
                this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", "_ShowOPrint");
            }
            // Only the two renamed ORC-201 cases reach this branch. A null data set leaves the
            // report without a recordset, and Utility.CustomerAccount is cleared either way.
            if ((this.reportName == "ORC201C") || (this.reportName == "ORC201R"))
            {
                DataSet reportData = this._reports.GetReportData(this.reportName);
                if (reportData != null)
                {
                    this.c1Report1.DataSource.Recordset = reportData.Tables[0];
                }
                else
                {
                    this.c1Report1.DataSource.Recordset = null;
                }
                Utility.CustomerAccount = string.Empty;
            }
            else
            {
                // Every other receipt uses the first table of the order's data.
                this.c1Report1.DataSource.Recordset = this._orders.GetOrderData(this.order).Tables[0];
            }
            // Fills the store information labels from Settings. For example, lblInfo3 becomes
            // "City, State", a line break, then Zip. Every subreport field gets the order's detail
            // data, whatever its name.
            foreach (Field field in this.c1Report1.Fields)
            {
                switch (field.Name)
                {
                    case "lblInfo1":
                        field.Text = Settings.Name;
                        break;
                    case "lblInfo2":
                        field.Text = Settings.Address1 + "\r\n" + Settings.Address2;
                        break;
                    case "lblInfo3":
                        field.Text = Settings.City + ", " + Settings.State + "\r\n" + Settings.Zip;
                        break;
                    case "lblInfo4":
                        field.Text = Settings.Phone;
                        break;
                }
                if (field.Subreport != null)
                {
                    field.Subreport.DataSource.ConnectionString = Utility.ConnectionString;
                    field.Subreport.DataSource.Recordset = this._orders.GetOrderDetailData(this.order).Tables[0];
                }
            }
            // The preview gets the document before printing, which is what lets the Load handler's
            // null check make the form visible.
            this.printPreviewControl.Document = this.c1Report1.Document;
            if (Utility.EmailReceipt)
            {
                this.EmailReceipt();
            }
            else
            {
                this.c1Report1.Document.DocumentName = "OrderReceipt";
                this.c1Report1.Document.PrinterSettings.PrinterName = Settings.ReceiptPrinter;
                // The copy count goes through ToString and short.Parse, so it must be a whole
                // number that fits in a short.
                this.c1Report1.Document.PrinterSettings.Copies = short.Parse(Settings.ReceiptCopies.ToString());
                this.c1Report1.Document.Print();
            }
            this.Visible = false;
            base.Close();
        }

        /// <summary>
        /// Looks up the layout title and closes the form with a message if there is none. It then
        /// binds data, fills the header labels and footer subreports, chooses a printer, and gives
        /// the document to the preview. Only a full run sets initialLoad.
        /// </summary>
        private void ShowReport()
        {
            this.waitScreen.lblMessage.Text = "Loading Report ...";
            this.waitScreen.Show();
            this.waitScreen.Update();
            this.sReportTitle = this._reports.GetReportTitle(this.reportName);
            if (this.sReportTitle == null)
            {
                MessageBox.Show("No Data Found for this report, Please select another report");
                base.Close();
                return;
            }
            // The layout name is the report title with "_DATE" removed, so a title "SALES_DATE"
            // loads the layout "SALES".
            this.c1Report1.Load(Application.StartupPath + @"\REPORT.xml", this.sReportTitle.Replace("_DATE", string.Empty));
            this.c1Report1.DataSource.ConnectionString = Utility.ConnectionString;
            // Non-null Parms selects the GetReportData overload that takes parameters, otherwise
            // the name-only overload is used.
            if (this.Parms != null)
            {
                DataSet reportData = this._reports.GetReportData(this.reportName, this.Parms);
                if (reportData != null)
                {
                    this.c1Report1.DataSource.Recordset = reportData.Tables[0];
                }
                else
                {
                    this.c1Report1.DataSource.Recordset = null;
                }
            }
            else
            {
                DataSet reportData = this._reports.GetReportData(this.reportName);
                if (reportData != null)
                {
                    this.c1Report1.DataSource.Recordset = reportData.Tables[0];
                }
                else
                {
                    this.c1Report1.DataSource.Recordset = null;
                }
            }
            // A null recordset means no data came back, so the form closes and initialLoad stays
            // false.
            if (this.c1Report1.DataSource.Recordset == null)
            {
                MessageBox.Show("No Data Found for this report between selected Start Date and End Date, Please select another report");
                base.Close();
                return;
            }
            Log.Write("Setting Fields in Report's Sections");
            foreach (Field field in this.c1Report1.Sections.Header.Fields)
            {
                switch (field.Name)
                {
                    // Only parameters named "EndDate" are used, shown as short dates. If there are
                    // several, the last one wins, and with none the label keeps its layout text.
                    case "lblReportTitle":
                        foreach (TORVORIX.Common.DataObjects.Parameter parameter in this.Parms ?? new List<TORVORIX.Common.DataObjects.Parameter>())
                        {
                            if (parameter.Name == "EndDate")
                            {
                                field.Text = DateTime.Parse(parameter.Value).ToShortDateString();
                            }
                        }
                        break;
                    // Joins every parameter value, parsed as a date, with " - ": two parameters
                    // give "first - second". Each value must parse as a DateTime or DateTime.Parse
                    // throws.
                    case "lblReportDateValue":
                        string reportDateValue = string.Empty;
                        foreach (TORVORIX.Common.DataObjects.Parameter parameter in this.Parms ?? new List<TORVORIX.Common.DataObjects.Parameter>())
                        {
                            if (reportDateValue.Length == 0)
                            {
                                reportDateValue = DateTime.Parse(parameter.Value).ToShortDateString();
                            }
                            else
                            {
                                reportDateValue = reportDateValue + " - " + DateTime.Parse(parameter.Value).ToShortDateString();
                            }
                        }
                        field.Text = reportDateValue;
                        break;
                    // Built the same way as lblReportDateValue, from every parameter rather than
                    // only the end date.
                    case "lblReportDateToValue":
                        string reportDateToValue = string.Empty;
                        foreach (TORVORIX.Common.DataObjects.Parameter parameter in this.Parms ?? new List<TORVORIX.Common.DataObjects.Parameter>())
                        {
                            if (reportDateToValue.Length == 0)
                            {
                                reportDateToValue = DateTime.Parse(parameter.Value).ToShortDateString();
                            }
                            else
                            {
                                reportDateToValue = reportDateToValue + " - " + DateTime.Parse(parameter.Value).ToShortDateString();
                            }
                        }
                        field.Text = reportDateToValue;
                        break;
                }
            }
            // Every footer subreport gets the connection string and is made visible. Only
            // "subSummaryReport1" gets data, which is the second table of a fresh GetReportData
            // call, and only when that data set has more than one table.
            foreach (Field field in this.c1Report1.Sections.Footer.Fields)
            {
                if (field.Subreport != null)
                {
                    Log.Write("Assigning Subreport's DataSet to the Report's Footer's SubReport");
                    field.Subreport.DataSource.ConnectionString = Utility.ConnectionString;
                    if (field.Name == "subSummaryReport1")
                    {
                        if (this.Parms != null)
                        {
                            DataSet reportData = this._reports.GetReportData(this.reportName, this.Parms);
                            if (reportData.Tables.Count > 1)
                            {
                                field.Subreport.DataSource.Recordset = reportData.Tables[1];
                            }
                        }
                        else
                        {
                            DataSet reportData = this._reports.GetReportData(this.reportName);
                            if (reportData.Tables.Count > 1)
                            {
                                field.Subreport.DataSource.Recordset = reportData.Tables[1];
                            }
                        }
                    }
                    field.Visible = true;
                }
            }
            // Sets the document's printer to each installed printer in turn. The scan stops at the
            // first printer offering a paper width of at least 850 hundredths of an inch (8.5
            // inches). If none qualifies, the document is left on the last printer tried and a
            // warning is shown.
            bool isPrintableSize = false;
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                this.c1Report1.Document.PrinterSettings.PrinterName = printerName;
                for (int i = 0; i < this.c1Report1.Document.PrinterSettings.PaperSizes.Count; i++)
                {
                    if (this.c1Report1.Document.PrinterSettings.PaperSizes[i].Width >= 850)
                    {
                        isPrintableSize = true;
                        break;
                    }
                }
                if (isPrintableSize)
                {
                    break;
                }
            }
            if (!isPrintableSize)
            {
                MessageBox.Show(this, "There are no printers supporting A4");
            }
            this.c1Report1.Document.PrinterSettings.PrintToFile = true;
            this.printPreviewControl.Document = this.c1Report1.Document;
            // Reached only on a full run, so the Load handler may go on to count pages.
            this.initialLoad = true;
        }

        /// <summary>
        /// The dialog opens on the report's document. Only OK copies the chosen printer settings
        /// back and prints.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            this.printDialog.Document = this.c1Report1.Document;
            if (this.printDialog.ShowDialog() == DialogResult.OK)
            {
                this.c1Report1.Document.PrinterSettings = this.printDialog.PrinterSettings;
                this.c1Report1.Document.Print();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Counts pages by reaching into PrintPreviewControl's non-public members. It invalidates
        /// the preview, then temporarily swaps the document's print controller for a
        /// PreviewPrintController and prints, which captures pages instead of sending them to a
        /// printer. The original controller is restored right away so that later printing is not
        /// captured. The captured pages are stored in the control's page-info field, trying two
        /// field names, and their array length is returned.
        /// </summary>
        private int GetPageCount()
        {
            Type type = typeof(PrintPreviewControl);
            MethodInfo invalidatePreview = type.GetMethod("InvalidatePreview", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            invalidatePreview.Invoke(this.printPreviewControl, null);
            FieldInfo pageInfoField = type.GetField("pageInfo", BindingFlags.Instance | BindingFlags.NonPublic) ?? type.GetField("page_infos", BindingFlags.Instance | BindingFlags.NonPublic);
            PrintController printController = this.c1Report1.Document.PrintController;
            PreviewPrintController previewController = new PreviewPrintController();
            this.c1Report1.Document.PrintController = previewController;
            this.c1Report1.Document.Print();
            this.c1Report1.Document.PrintController = printController;
            pageInfoField.SetValue(this.printPreviewControl, previewController.GetPreviewPageInfo());
            PreviewPageInfo[] pageInfos = (PreviewPageInfo[]) pageInfoField.GetValue(this.printPreviewControl);
            return pageInfos.Length;
        }

        /// <summary>
        /// Does nothing while the form is hidden. Choosing "3" sets StartPage to 2 because pages
        /// are zero-based. The document is reassigned and the control invalidated and updated so it
        /// redraws from that page.
        /// </summary>
        private void cmbPageNbr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.printPreviewControl.StartPage = int.Parse(this.cmbPageNbr.Text) - 1;
                this.printPreviewControl.Document = this.c1Report1.Document;
                this.printPreviewControl.Invalidate();
                this.printPreviewControl.Update();
            }
        }

        /// <summary>
        /// Renders the report as a PDF to Temp\AutoSave.pdf under Utility.AppFolderPath, creating
        /// the Temp folder first. AppFolderPath must end with a path separator, and FileMode.Create
        /// overwrites any earlier file. On failure the cursor is restored, the stream closed, and
        /// the exception logged under a fixed id before a message box is shown.
        /// </summary>
        private void EmailReceipt()
        {
            FileStream output = null;
            try
            {
                string path = Utility.AppFolderPath + @"Temp\AutoSave.pdf";
                Directory.CreateDirectory(Utility.AppFolderPath + "Temp");
                output = new FileStream(path, FileMode.Create, FileAccess.Write);
                this.Cursor = Cursors.WaitCursor;
                this.c1Report1.RenderToStream(output, FileFormatEnum.PDF);
                this.Cursor = Cursors.Default;
                output.Close();
            }
            catch (Exception exception)
            {
                this.Cursor = Cursors.Default;
                if (output != null)
                {
                    output.Close();
                }
                Error error = new Error();
                error.Id = 0x42a;
                error.Message = exception.Message;
                error.Type = exception.GetType().ToString();
                error.WriteErrrorLog(error);
                MessageBox.Show("Email message not send!");
            }
        }
    }
}
