/*
 * Shows one amount in a large, read-only text box, with a single button that closes the form. The
 * caller sets totalAmount before showing the form. The Load handler formats that value once
 * through a localized prompt string, so later changes to the field are not displayed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

public sealed class AmountDisplayForm : Form
{
    /// <summary>
    /// Read only in the Load handler.
    /// </summary>
    public double totalAmount;
    #region CONSTRUCTOR
    public AmountDisplayForm()
    {
        InitializeComponent();
    }
    #endregion

    #region FORM METHODS
    private void AmountDisplayForm_Load(object sender, EventArgs e)
    {
        // write the refund total back to the form
        refund_amount_text_box.Text = String.Format(Resources.GetString(Prompts.TOTAL_REFUND_AMOUNT), totalAmount);
    }

    private void ok_btn_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    #endregion

    #region DESIGNER
    private IContainer components = null;
    private TextBox refund_amount_text_box;
    private Button close_btn;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(AmountDisplayForm));
        this.refund_amount_text_box = new TextBox();
        this.close_btn = new Button();
        this.SuspendLayout();
        // refund_amount_text_box
        this.refund_amount_text_box.BackColor = Color.Black;
        this.refund_amount_text_box.Cursor = Cursors.Default;
        this.refund_amount_text_box.Font = new Font(FontFamily.GenericSansSerif, 36F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.refund_amount_text_box.ForeColor = Color.FromArgb(128, 255, 128);
        this.refund_amount_text_box.Location = new Point(12, 12);
        this.refund_amount_text_box.Multiline = true;
        this.refund_amount_text_box.Name = "refund_amount_text_box";
        this.refund_amount_text_box.ReadOnly = true;
        this.refund_amount_text_box.Size = new Size(256, 63);
        this.refund_amount_text_box.TabIndex = 277;
        this.refund_amount_text_box.TabStop = false;
        this.refund_amount_text_box.Text = "";
        this.refund_amount_text_box.TextAlign = HorizontalAlignment.Center;
        // close_btn
        this.close_btn.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.close_btn.Location = new Point(105, 81);
        this.close_btn.Name = "close_btn";
        this.close_btn.Size = new Size(75, 23);
        this.close_btn.TabIndex = 278;
        this.close_btn.Text = "Aceptar";
        this.close_btn.UseVisualStyleBackColor = true;
        this.close_btn.Click += new EventHandler(this.ok_btn_Click);
        // form
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(284, 113);
        this.ControlBox = false;
        this.Controls.Add(this.close_btn);
        this.Controls.Add(this.refund_amount_text_box);
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.Name = "AmountDisplayForm";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Monto";
        this.Load += new EventHandler(this.AmountDisplayForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
