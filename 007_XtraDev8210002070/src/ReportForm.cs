/*
 * Fills a type box and a report list from ReportManager and, when a report is chosen, opens the
 * report viewer with the start and end dates as parameters. Reports in the customer group first
 * ask for an account number, which is added as a third parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for choosing a report and its date range and showing it in the report viewer.
/// </summary>
public sealed class ReportForm : Form
{
  private ReportManager reportManager = new ReportManager();

  private IContainer components = null;
  private Label lblType;
  private Label lblFrom;
  private Label lblTo;
  private ComboBox cmbReportType;
  private ListBox lstReports;
  private DateTimePicker dtpFrom;
  private DateTimePicker dtpTo;
  private Button btnShow;
  private Button btnClose;

  public ReportForm()
  {
    InitializeComponent();
  }

  private void ReportForm_Load(object sender, EventArgs e)
  {
    cmbReportType.Items.Add("Todos");
    List<string> reportTypes = reportManager.GetReportTypes();
    if (reportTypes != null)
      cmbReportType.Items.AddRange(reportTypes.ToArray());
    // Selecting index 0 here raises SelectedIndexChanged, which fills the report list for all
    // types.
    cmbReportType.SelectedIndex = 0;
  }

  private void cmbReportType_SelectedIndexChanged(object sender, EventArgs e)
  {
    lstReports.Items.Clear();
    // The first item is the Spanish label for all types, so index 0 is sent as "All" instead of
    // its text.
    List<string> reports = reportManager.GetReportList(cmbReportType.SelectedIndex == 0 ? "All" : cmbReportType.Text);
    if (reports != null)
      lstReports.Items.AddRange(reports.ToArray());
  }

  /// <summary>
  /// The date range of the report as the report procedures take it.
  /// </summary>
  public List<DataObjects.Parameter> GetParameters(DateTime startDate, DateTime endDate)
  {
    List<DataObjects.Parameter> parms = new List<DataObjects.Parameter>();
    parms.Add(new DataObjects.Parameter());
    parms[0].Name = "StartDate";
    // The "s" format gives the date with its time at midnight as yyyy-MM-ddTHH:mm:ss, whatever the
    // culture.
    parms[0].Value = startDate.Date.ToString("s");
    parms.Add(new DataObjects.Parameter());
    parms[1].Name = "EndDate";
    parms[1].Value = endDate.Date.ToString("s");
    return parms;
  }

  /// <summary>
  /// Also runs on a double-click in the report list, through the same handler.
  /// </summary>
  private void btnShow_Click(object sender, EventArgs e)
  {
    if (lstReports.SelectedItem == null)
    {
      MessageBox.Show("Por favor seleccione un reporte.");
      return;
    }
    // Only the dates are compared, so the same day with different times passes.
    if (dtpFrom.Value.Date > dtpTo.Value.Date)
    {
      MessageBox.Show("La fecha inicial debe ser anterior a la fecha final.");
      return;
    }

    List<DataObjects.Parameter> parms = GetParameters(dtpFrom.Value, dtpTo.Value);
    // A customer statement is printed for one account, asked as Reports > Customer Report does
    if (reportManager.GetReportList("Clientes").Contains(lstReports.SelectedItem.ToString()))
    {
      new CustomerAccountForm().ShowDialog();
      if (Utility.CustomerAccount.Length == 0)
        return;
      parms.Add(new DataObjects.Parameter());
      // Index 2 holds because GetParameters always returns exactly two entries.
      parms[2].Name = "AccountNumber";
      parms[2].Value = Utility.CustomerAccount;
    }

    TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(null, lstReports.SelectedItem.ToString(),
      "REPORT", parms);
    reportViewerForm.ShowDialog();
  }

  private void btnClose_Click(object sender, EventArgs e)
  {
    Close();
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    lblType = new Label();
    lblFrom = new Label();
    lblTo = new Label();
    cmbReportType = new ComboBox();
    lstReports = new ListBox();
    dtpFrom = new DateTimePicker();
    dtpTo = new DateTimePicker();
    btnShow = new Button();
    btnClose = new Button();
    SuspendLayout();

    lblType.AutoSize = true;
    lblType.Location = new Point(12, 15);
    lblType.Text = "Tipo de reporte:";

    cmbReportType.DropDownStyle = ComboBoxStyle.DropDownList;
    cmbReportType.Location = new Point(110, 12);
    cmbReportType.Name = "cmbReportType";
    cmbReportType.Size = new Size(190, 21);
    cmbReportType.TabIndex = 0;
    cmbReportType.SelectedIndexChanged += new EventHandler(cmbReportType_SelectedIndexChanged);

    lstReports.Location = new Point(12, 42);
    lstReports.Name = "lstReports";
    lstReports.Size = new Size(288, 160);
    lstReports.TabIndex = 1;
    lstReports.DoubleClick += new EventHandler(btnShow_Click);

    lblFrom.AutoSize = true;
    lblFrom.Location = new Point(12, 215);
    lblFrom.Text = "Desde:";

    dtpFrom.Format = DateTimePickerFormat.Short;
    dtpFrom.Location = new Point(60, 212);
    dtpFrom.Name = "dtpFrom";
    dtpFrom.Size = new Size(90, 20);
    dtpFrom.TabIndex = 2;

    lblTo.AutoSize = true;
    lblTo.Location = new Point(160, 215);
    lblTo.Text = "Hasta:";

    dtpTo.Format = DateTimePickerFormat.Short;
    dtpTo.Location = new Point(210, 212);
    dtpTo.Name = "dtpTo";
    dtpTo.Size = new Size(90, 20);
    dtpTo.TabIndex = 3;

    btnShow.Location = new Point(144, 245);
    btnShow.Name = "btnShow";
    btnShow.Size = new Size(75, 30);
    btnShow.TabIndex = 4;
    btnShow.Text = "Ver Reporte";
    btnShow.UseVisualStyleBackColor = true;
    btnShow.Click += new EventHandler(btnShow_Click);

    btnClose.Location = new Point(225, 245);
    btnClose.Name = "btnClose";
    btnClose.Size = new Size(75, 30);
    btnClose.TabIndex = 5;
    btnClose.Text = "Cerrar";
    btnClose.UseVisualStyleBackColor = true;
    btnClose.Click += new EventHandler(btnClose_Click);

    AcceptButton = btnShow;
    CancelButton = btnClose;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(312, 287);
    Controls.Add(lblType);
    Controls.Add(cmbReportType);
    Controls.Add(lstReports);
    Controls.Add(lblFrom);
    Controls.Add(dtpFrom);
    Controls.Add(lblTo);
    Controls.Add(dtpTo);
    Controls.Add(btnShow);
    Controls.Add(btnClose);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "ReportForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Visor de Reportes";
    Load += new EventHandler(ReportForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
