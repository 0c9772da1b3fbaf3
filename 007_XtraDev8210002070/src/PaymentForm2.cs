/*
 * Takes a sale's payment. Load shows TotalDue in the total box, and typing an amount colours it
 * against that total. Every payment button goes to button_Click, which branches on the button
 * text. Card buttons ask for a reference through TextInputForm2, cash-like methods compute change,
 * and Charge deducts from a customer's credit through CustomerManager. Once IsPaymentCompleted is
 * true, the tendered amount and method are stored and the form closes; callers then read the
 * public fields.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Sizer;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for the cash amount tendered by the customer.
/// </summary>
public sealed class PaymentForm2 : Form
{
  /// <summary>
  /// The caller sets TotalDue before the form loads, because Load formats it; the other fields are
  /// outputs.
  /// </summary>
  public double TotalDue;
  public double TenderedAmount;
  public double ChangeAmount;
  public bool IsPaymentCompleted;
  /// <summary>
  /// When the caller presets this, Charge skips the account prompt and uses it directly.
  /// </summary>
  public string customerNumber = string.Empty;
  public string selectedReference = string.Empty;
  public string selectedMethod = string.Empty;

  private CustomerManager customerManager = new CustomerManager();

  private IContainer components = null;
  private C1SizerLight sizerLight;
  private FlowLayoutPanel flpPayment;
  private Button btnCash;
  private Button btnVisa;
  private Button btnMaster;
  private Button btnAmex;
  private Button btnCheque;
  private Button btnGC;
  private Button btnCredit;
  private Button btnOther;
  private Button btnCancel;
  private Label lblAmountTendered;
  private Label lblTotalCaption;
  private TextBox txtAmtTend;
  private TextBox lblTotal;

  public PaymentForm2()
  {
    InitializeComponent();
    if (!Utility.UseAccountNumber)
      btnCredit.Visible = false;
  }

  private void PaymentForm2_Load(object sender, EventArgs e)
  {
    lblTotal.Text = string.Format("P {0:#,#0.00}", TotalDue);
    txtAmtTend.Text = string.Empty;
    txtAmtTend.Focus();
    txtAmtTend.Select();

    if (Utility.UseAccountNumber)
    {
      flpPayment.Location = new Point(21, 123);
      flpPayment.Size = new Size(319, 217);
    }
    else
    {
      flpPayment.Location = new Point(12, 123);
      flpPayment.Size = new Size(338, 217);
    }
  }

  private void txtAmtTend_TextChanged(object sender, EventArgs e)
  {
    if (txtAmtTend.Text.Length > 0)
    {
      if (Utility.ValidateDoubleData(txtAmtTend.Text).HasValue)
      {
        // The total is read back from the display text, with "P " stripped and ConvertForeignMoney
        // applied. For a total of 150.00, typing 200 gives -50 and turns the text lime, while
        // typing 100 gives 50 and turns it red.
        if (double.Parse(Utility.ConvertForeignMoney(lblTotal.Text.Replace("P ", string.Empty))) - double.Parse(txtAmtTend.Text) <= 0)
          txtAmtTend.ForeColor = Color.Lime;
        else
          txtAmtTend.ForeColor = Color.Red;
      }
      else
      {
        MessageBox.Show("Invalid cash amount. Please use 0000.00 format.");
        txtAmtTend.SelectAll();
      }
    }
  }

  private void button_Click(object sender, EventArgs e)
  {
    Button btn = (Button)sender;
    // Every button except Cancel needs a valid amount, because a completed payment parses it into
    // TenderedAmount.
    if (Utility.ValidateDoubleData(txtAmtTend.Text).HasValue || btn.Text.ToLower() == "cancel")
    {
      switch (btn.Text.ToLower())
      {
        case "visa":
        case "master":
        case "amex":
          TextInputForm2 payment = new TextInputForm2();
          payment.ShowDialog();

          // An empty reference leaves the payment open.
          if (payment.EnteredText.Length > 0)
          {
            selectedReference = payment.EnteredText;
            IsPaymentCompleted = true;
          }
          payment.Dispose();
          break;

        case "cash":
        case "cheque":
        case "gc":
        case "other":
          // Change is tendered minus total. 200 on 150.00 gives 50 and completes the payment; 100
          // gives -50, which is reset to 0 and keeps the form open.
          ChangeAmount = double.Parse(txtAmtTend.Text) - double.Parse(Utility.ConvertForeignMoney(lblTotal.Text.Replace("P ", string.Empty)));
          IsPaymentCompleted = ChangeAmount >= 0;
          if (!IsPaymentCompleted)
            ChangeAmount = 0;
          break;

        case "charge":
          if (customerNumber.Length == 0)
          {
            TextInputForm2 account = new TextInputForm2();
            account.ShowDialog();
            customerNumber = account.EnteredText;
            account.Dispose();
          }
          Customer customer = customerManager.GetCustomer(customerNumber);

          if (customer == null)
          {
            MessageBox.Show("No customer record found.");
            // Clearing the number makes the next Charge click prompt again.
            customerNumber = string.Empty;
            break;
          }

          if (customer.AvailableCredit >= TotalDue)
          {
            // The check uses TotalDue, not the displayed text, and the reduced credit is saved
            // before the form closes.
            customer.AvailableCredit -= TotalDue;
            customerManager.EditCustomer(customer);

            IsPaymentCompleted = true;
          }
          else
          {
            MessageBox.Show("Customer credit limit is not sufficient for charging.");
          }

          break;

        case "cancel":
          Close();
          break;
      }

      if (IsPaymentCompleted)
      {
        TenderedAmount = double.Parse(txtAmtTend.Text);
        selectedMethod = btn.Text;

        Close();
      }
    }
    else { MessageBox.Show("Please enter amount paid."); txtAmtTend.SelectAll(); }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    components = new Container();
    ComponentResourceManager resources = new ComponentResourceManager(typeof(PaymentForm2));
    sizerLight = new C1SizerLight(components);
    flpPayment = new FlowLayoutPanel();
    btnCash = new Button();
    btnVisa = new Button();
    btnMaster = new Button();
    btnAmex = new Button();
    btnCheque = new Button();
    btnGC = new Button();
    btnOther = new Button();
    btnCancel = new Button();
    btnCredit = new Button();
    lblAmountTendered = new Label();
    lblTotalCaption = new Label();
    txtAmtTend = new TextBox();
    lblTotal = new TextBox();
    ((ISupportInitialize)sizerLight).BeginInit();
    flpPayment.SuspendLayout();
    SuspendLayout();

    flpPayment.AutoScroll = true;
    flpPayment.Controls.Add(btnCash);
    flpPayment.Controls.Add(btnVisa);
    flpPayment.Controls.Add(btnMaster);
    flpPayment.Controls.Add(btnAmex);
    flpPayment.Controls.Add(btnCheque);
    flpPayment.Controls.Add(btnGC);
    flpPayment.Controls.Add(btnOther);
    flpPayment.Controls.Add(btnCancel);
    flpPayment.Controls.Add(btnCredit);
    flpPayment.Location = new Point(21, 123);
    flpPayment.Name = "flpPayment";
    flpPayment.Size = new Size(319, 217);
    flpPayment.TabIndex = 280;

    btnCash.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnCash.Image = (Image)resources.GetObject("btnCash.Image");
    btnCash.ImageAlign = ContentAlignment.TopCenter;
    btnCash.Location = new Point(3, 3);
    btnCash.Name = "btnCash";
    btnCash.Size = new Size(100, 65);
    btnCash.TabIndex = 4;
    btnCash.Text = "Cash";
    btnCash.TextAlign = ContentAlignment.BottomCenter;
    btnCash.UseVisualStyleBackColor = true;
    btnCash.Click += new EventHandler(button_Click);

    btnVisa.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnVisa.Image = (Image)resources.GetObject("btnVisa.Image");
    btnVisa.ImageAlign = ContentAlignment.TopCenter;
    btnVisa.Location = new Point(109, 3);
    btnVisa.Name = "btnVisa";
    btnVisa.Size = new Size(100, 65);
    btnVisa.TabIndex = 5;
    btnVisa.Text = "Visa";
    btnVisa.TextAlign = ContentAlignment.BottomCenter;
    btnVisa.UseVisualStyleBackColor = true;
    btnVisa.Click += new EventHandler(button_Click);

    btnMaster.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnMaster.Image = (Image)resources.GetObject("btnMaster.Image");
    btnMaster.ImageAlign = ContentAlignment.TopCenter;
    btnMaster.Location = new Point(215, 3);
    btnMaster.Name = "btnMaster";
    btnMaster.Size = new Size(100, 65);
    btnMaster.TabIndex = 0;
    btnMaster.Text = "Master";
    btnMaster.TextAlign = ContentAlignment.BottomCenter;
    btnMaster.UseVisualStyleBackColor = true;
    btnMaster.Click += new EventHandler(button_Click);

    btnAmex.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnAmex.Image = (Image)resources.GetObject("btnAmex.Image");
    btnAmex.ImageAlign = ContentAlignment.TopCenter;
    btnAmex.Location = new Point(3, 74);
    btnAmex.Name = "btnAmex";
    btnAmex.Size = new Size(100, 65);
    btnAmex.TabIndex = 1;
    btnAmex.Text = "Amex";
    btnAmex.TextAlign = ContentAlignment.BottomCenter;
    btnAmex.UseVisualStyleBackColor = true;
    btnAmex.Click += new EventHandler(button_Click);

    btnCheque.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnCheque.Image = (Image)resources.GetObject("btnCheque.Image");
    btnCheque.ImageAlign = ContentAlignment.TopCenter;
    btnCheque.Location = new Point(109, 74);
    btnCheque.Name = "btnCheque";
    btnCheque.Size = new Size(100, 65);
    btnCheque.TabIndex = 2;
    btnCheque.Text = "Cheque";
    btnCheque.TextAlign = ContentAlignment.BottomCenter;
    btnCheque.UseVisualStyleBackColor = true;
    btnCheque.Click += new EventHandler(button_Click);

    btnGC.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnGC.Image = (Image)resources.GetObject("btnGC.Image");
    btnGC.ImageAlign = ContentAlignment.TopCenter;
    btnGC.Location = new Point(215, 74);
    btnGC.Name = "btnGC";
    btnGC.Size = new Size(100, 65);
    btnGC.TabIndex = 3;
    btnGC.Text = "GC";
    btnGC.TextAlign = ContentAlignment.BottomCenter;
    btnGC.UseVisualStyleBackColor = true;
    btnGC.Click += new EventHandler(button_Click);

    btnOther.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnOther.Image = (Image)resources.GetObject("btnOther.Image");
    btnOther.ImageAlign = ContentAlignment.TopCenter;
    btnOther.Location = new Point(3, 145);
    btnOther.Name = "btnOther";
    btnOther.Size = new Size(100, 65);
    btnOther.TabIndex = 7;
    btnOther.Text = "Other";
    btnOther.TextAlign = ContentAlignment.BottomCenter;
    btnOther.UseVisualStyleBackColor = true;
    btnOther.Click += new EventHandler(button_Click);

    btnCancel.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnCancel.Image = (Image)resources.GetObject("btnCancel.Image");
    btnCancel.ImageAlign = ContentAlignment.TopCenter;
    btnCancel.Location = new Point(109, 145);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(100, 65);
    btnCancel.TabIndex = 8;
    btnCancel.Text = "Cancel";
    btnCancel.TextAlign = ContentAlignment.BottomCenter;
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(button_Click);

    btnCredit.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
    btnCredit.Image = (Image)resources.GetObject("btnCredit.Image");
    btnCredit.ImageAlign = ContentAlignment.TopCenter;
    btnCredit.Location = new Point(215, 145);
    btnCredit.Name = "btnCredit";
    btnCredit.Size = new Size(100, 65);
    btnCredit.TabIndex = 6;
    btnCredit.Text = "Charge";
    btnCredit.TextAlign = ContentAlignment.BottomCenter;
    btnCredit.UseVisualStyleBackColor = true;
    btnCredit.Click += new EventHandler(button_Click);

    lblAmountTendered.AutoSize = true;
    lblAmountTendered.Font = new Font("Tahoma", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
    lblAmountTendered.Location = new Point(11, 70);
    lblAmountTendered.Name = "lblAmountTendered";
    lblAmountTendered.Size = new Size(83, 34);
    lblAmountTendered.TabIndex = 279;
    lblAmountTendered.Text = "Amount\r\nTendered";
    lblAmountTendered.TextAlign = ContentAlignment.MiddleCenter;

    lblTotalCaption.AutoSize = true;
    lblTotalCaption.Font = new Font("Tahoma", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
    lblTotalCaption.Location = new Point(30, 19);
    lblTotalCaption.Name = "label1";
    lblTotalCaption.Size = new Size(45, 34);
    lblTotalCaption.TabIndex = 278;
    lblTotalCaption.Text = "Total\r\nDue";
    lblTotalCaption.TextAlign = ContentAlignment.MiddleCenter;

    txtAmtTend.BackColor = Color.Black;
    txtAmtTend.Cursor = Cursors.Default;
    txtAmtTend.Font = new Font("Arial", 28F, FontStyle.Bold, GraphicsUnit.Point, 0);
    txtAmtTend.ForeColor = Color.FromArgb(128, 255, 128);
    txtAmtTend.Location = new Point(93, 65);
    txtAmtTend.Multiline = true;
    txtAmtTend.Name = "txtAmtTend";
    txtAmtTend.Size = new Size(254, 48);
    txtAmtTend.TabIndex = 277;
    txtAmtTend.TabStop = false;
    txtAmtTend.Text = "0.00";
    txtAmtTend.TextAlign = HorizontalAlignment.Right;
    txtAmtTend.TextChanged += new EventHandler(txtAmtTend_TextChanged);

    lblTotal.BackColor = Color.Black;
    lblTotal.Cursor = Cursors.Default;
    lblTotal.Font = new Font("Arial", 28F, FontStyle.Bold, GraphicsUnit.Point, 0);
    lblTotal.ForeColor = Color.FromArgb(128, 255, 128);
    lblTotal.Location = new Point(91, 10);
    lblTotal.Multiline = true;
    lblTotal.Name = "lblTotal";
    lblTotal.ReadOnly = true;
    lblTotal.Size = new Size(256, 48);
    lblTotal.TabIndex = 276;
    lblTotal.TabStop = false;
    lblTotal.Text = "0.00";
    lblTotal.TextAlign = HorizontalAlignment.Right;

    sizerLight.SetAutoResize(this, true);
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(351, 340);
    Controls.Add(flpPayment);
    Controls.Add(lblAmountTendered);
    Controls.Add(lblTotalCaption);
    Controls.Add(txtAmtTend);
    Controls.Add(lblTotal);
    Icon = (Icon)resources.GetObject("$this.Icon");
    MaximizeBox = false;
    MaximumSize = new Size(367, 378);
    MinimizeBox = false;
    MinimumSize = new Size(367, 378);
    Name = "Tender";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Tender";
    Load += new EventHandler(PaymentForm2_Load);
    ((ISupportInitialize)sizerLight).EndInit();
    flpPayment.ResumeLayout(false);
    ResumeLayout(false);
    PerformLayout();
  }
}
