/*
 * Shows a fixed-size dialog with the product line and version text from
 * Utility.GetVersionInformation. It also shows either a registered message or the number of trial
 * transactions left. Both are read once, in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// Responsible for showing the product, its version and its registration state.
/// </summary>
public sealed class AboutForm : Form
{
  private IContainer components = null;
  private Label lblProduct;
  private Label lblRegistration;
  private Button btnOk;

  public AboutForm()
  {
    InitializeComponent();
    lblProduct.Text = "TORVORIX POS - Punto de Venta\r\n" + Utility.GetVersionInformation();
    // The text is set only here, so it does not change while the dialog stays open.
    lblRegistration.Text = Utility.ProgramIsRegistered ? "Programa registrado."
      : "Versión de prueba: quedan " + Utility.TrialTransactionsLeft + " transacciones.";
  }

  private void btnOk_Click(object sender, EventArgs e)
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
    lblProduct = new Label();
    lblRegistration = new Label();
    btnOk = new Button();
    SuspendLayout();

    lblProduct.Font = new Font("Tahoma", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
    lblProduct.Location = new Point(12, 12);
    lblProduct.Name = "lblProduct";
    lblProduct.Size = new Size(296, 40);

    lblRegistration.Location = new Point(12, 60);
    lblRegistration.Name = "lblRegistration";
    lblRegistration.Size = new Size(296, 40);

    btnOk.Location = new Point(233, 105);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 0;
    btnOk.Text = "Aceptar";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    AcceptButton = btnOk;
    CancelButton = btnOk;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(320, 147);
    Controls.Add(lblProduct);
    Controls.Add(lblRegistration);
    Controls.Add(btnOk);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "AboutForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Acerca de POS";
    ShowInTaskbar = false;
    ResumeLayout(false);
    PerformLayout();
  }
}
