/*
 * Shows one customer account and records payments on it. On load the form fills the summary from
 * CustomerManager and the payment types from OrderManager, or it closes at once when the account
 * is unknown. Before a payment or a statement, the form stores the account number in
 * Utility.CustomerAccount, because neither ProcessCustomerPayment nor the report viewer is passed
 * it. After a successful payment the summary is read again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for the payments a customer makes on his account and his account statement.
/// </summary>
public sealed class CustomerPaymentForm : Form
{
  private string accountNumber;
  private CustomerManager customerManager = new CustomerManager();
  private OrderManager orderManager = new OrderManager();

  private IContainer components = null;
  private Label lblCustomer;
  private Label lblAmountCaption;
  private Label lblTypeCaption;
  private TextBox txtAmount;
  private ComboBox cmbPaymentType;
  private Button btnPayment;
  private Button btnStatement;
  private Button btnClose;

  public CustomerPaymentForm(string accountNumber)
  {
    this.accountNumber = accountNumber;
    InitializeComponent();
  }

  private void CustomerPaymentForm_Load(object sender, EventArgs e)
  {
    // An unknown account closes the form during Load, right after the message.
    if (!ShowCustomer())
    {
      MessageBox.Show("No se encontró la cuenta del cliente " + accountNumber + ".");
      Close();
      return;
    }
    List<string> paymentTypes = orderManager.GetPaymentTypes();
    // Without payment types the list stays empty, and every payment is then refused below.
    if (paymentTypes != null && paymentTypes.Count > 0)
    {
      cmbPaymentType.Items.AddRange(paymentTypes.ToArray());
      cmbPaymentType.SelectedIndex = 0;
    }
  }

  private bool ShowCustomer()
  {
    Customer customer = customerManager.GetCustomer(accountNumber);
    if (customer == null)
      return false;

    // The balance is the limit minus the available credit: a limit of 5000 with 3200 available
    // shows "1,800.00".
    lblCustomer.Text = string.Format("Cliente: {0} {1}   Cuenta: {2}\r\n\r\nLímite de crédito: P {3:#,#0.00}\r\n"
      + "Crédito disponible: P {4:#,#0.00}\r\nSaldo: P {5:#,#0.00}", customer.FirstName, customer.LastName, customer.AccountNumber,
      customer.CreditLimit, customer.AvailableCredit, customer.CreditLimit - customer.AvailableCredit);
    return true;
  }

  private void btnPayment_Click(object sender, EventArgs e)
  {
    double? amount = Utility.ValidateDoubleData(txtAmount.Text);
    // Rejects text that is not a number in the current culture, zero or negative amounts, and a
    // missing payment type.
    if (!amount.HasValue || amount.Value <= 0 || cmbPaymentType.Text.Length == 0)
    {
      MessageBox.Show("Por favor ingrese el monto del pago en formato 0000.00 y el tipo de pago.");
      txtAmount.SelectAll();
      return;
    }

    // Must be set before ProcessCustomerPayment, which is not passed the account.
    Utility.CustomerAccount = accountNumber;
    if (customerManager.ProcessCustomerPayment(amount.Value, cmbPaymentType.Text))
    {
      // Reloads the customer, so the new balance and available credit show.
      ShowCustomer();
      txtAmount.Text = string.Empty;
      MessageBox.Show("El pago ha sido registrado.");
    }
    else
      MessageBox.Show("No se pudo registrar el pago.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
  }

  private void btnStatement_Click(object sender, EventArgs e)
  {
    Utility.CustomerAccount = accountNumber;
    TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(null, "ORC-201", "ORDER", null);
    reportViewerForm.ShowDialog();
    // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
    reportViewerForm.Dispose();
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
    lblCustomer = new Label();
    lblAmountCaption = new Label();
    lblTypeCaption = new Label();
    txtAmount = new TextBox();
    cmbPaymentType = new ComboBox();
    btnPayment = new Button();
    btnStatement = new Button();
    btnClose = new Button();
    SuspendLayout();

    lblCustomer.Location = new Point(12, 12);
    lblCustomer.Name = "lblCustomer";
    lblCustomer.Size = new Size(330, 90);

    lblAmountCaption.AutoSize = true;
    lblAmountCaption.Location = new Point(12, 115);
    lblAmountCaption.Text = "Monto del pago:";

    txtAmount.Location = new Point(120, 112);
    txtAmount.Name = "txtAmount";
    txtAmount.Size = new Size(100, 20);
    txtAmount.TabIndex = 0;
    txtAmount.TextAlign = HorizontalAlignment.Right;

    lblTypeCaption.AutoSize = true;
    lblTypeCaption.Location = new Point(12, 143);
    lblTypeCaption.Text = "Tipo de pago:";

    cmbPaymentType.DropDownStyle = ComboBoxStyle.DropDownList;
    cmbPaymentType.Location = new Point(120, 140);
    cmbPaymentType.Name = "cmbPaymentType";
    cmbPaymentType.Size = new Size(100, 21);
    cmbPaymentType.TabIndex = 1;

    btnPayment.Location = new Point(12, 180);
    btnPayment.Name = "btnPayment";
    btnPayment.Size = new Size(105, 30);
    btnPayment.TabIndex = 2;
    btnPayment.Text = "Registrar Pago";
    btnPayment.UseVisualStyleBackColor = true;
    btnPayment.Click += new EventHandler(btnPayment_Click);

    btnStatement.Location = new Point(123, 180);
    btnStatement.Name = "btnStatement";
    btnStatement.Size = new Size(105, 30);
    btnStatement.TabIndex = 3;
    btnStatement.Text = "Estado de Cuenta";
    btnStatement.UseVisualStyleBackColor = true;
    btnStatement.Click += new EventHandler(btnStatement_Click);

    btnClose.Location = new Point(267, 180);
    btnClose.Name = "btnClose";
    btnClose.Size = new Size(75, 30);
    btnClose.TabIndex = 4;
    btnClose.Text = "Cerrar";
    btnClose.UseVisualStyleBackColor = true;
    btnClose.Click += new EventHandler(btnClose_Click);

    AcceptButton = btnPayment;
    CancelButton = btnClose;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(354, 222);
    Controls.Add(lblCustomer);
    Controls.Add(lblAmountCaption);
    Controls.Add(txtAmount);
    Controls.Add(lblTypeCaption);
    Controls.Add(cmbPaymentType);
    Controls.Add(btnPayment);
    Controls.Add(btnStatement);
    Controls.Add(btnClose);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "CustomerPaymentForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Pagos del Cliente";
    Load += new EventHandler(CustomerPaymentForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
