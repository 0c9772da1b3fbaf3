/*
 * A modal dialog for entering an account. OK copies the typed text into the shared
 * Utility.CustomerAccount value and closes the form. Cancel clears that value to an empty string
 * before closing, so the caller can read it afterwards to tell the two outcomes apart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Xml.Serialization;

using TORVORIX.Business;
using TORVORIX.Common;

public sealed class CustomerAccountForm : Form
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.Label lblaccountnumber;
	private System.Windows.Forms.TextBox txtaccountnumber;

	private System.Windows.Forms.Button cmdok;
	private System.Windows.Forms.Button button1;

	public CustomerAccountForm()
	{
		InitializeComponent();
	}

	private void cmdok_Click(object sender, System.EventArgs e)
	{
		// Any text at all passes this check, whitespace included. An empty box shows a message and
		// keeps the dialog open.
		if (txtaccountnumber.Text.Length > 0)
		{
			Utility.CustomerAccount = txtaccountnumber.Text;
			Close();
		}
		else
			MessageBox.Show(StringLookup.GetString(214353020));
	}

	private void button1_Click(object sender, System.EventArgs e)
	{
		Utility.CustomerAccount = string.Empty;
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// The form has no control box. Enter is routed to cmdok through AcceptButton, and Escape is
	/// routed to button1 through CancelButton.
	/// </summary>
	private void InitializeComponent()
	{
		this.lblaccountnumber = new System.Windows.Forms.Label();
		this.txtaccountnumber = new System.Windows.Forms.TextBox();
		this.cmdok = new System.Windows.Forms.Button();
		this.button1 = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// lblaccountnumber
		// 
		this.lblaccountnumber.AutoSize = true;
		this.lblaccountnumber.Location = new System.Drawing.Point(12, 15);
		this.lblaccountnumber.Name = StringLookup.GetString(214329031);
		this.lblaccountnumber.Size = new System.Drawing.Size(96, 13);
		this.lblaccountnumber.TabIndex = 0;
		this.lblaccountnumber.Text = StringLookup.GetString(214352970);
		// 
		// txtaccountnumber
		// 
		this.txtaccountnumber.Location = new System.Drawing.Point(112, 12);
		this.txtaccountnumber.Name = StringLookup.GetString(214352946);
		this.txtaccountnumber.Size = new System.Drawing.Size(128, 20);
		this.txtaccountnumber.TabIndex = 1;
		// 
		// cmdok
		// 
		this.cmdok.Location = new System.Drawing.Point(51, 54);
		this.cmdok.Name = StringLookup.GetString(214323763);
		this.cmdok.Size = new System.Drawing.Size(75, 23);
		this.cmdok.TabIndex = 2;
		this.cmdok.Text = StringLookup.GetString(214323759);
		this.cmdok.UseVisualStyleBackColor = true;
		this.cmdok.Click += new System.EventHandler(this.cmdok_Click);
		// 
		// button1
		// 
		this.button1.Location = new System.Drawing.Point(132, 54);
		this.button1.Name = StringLookup.GetString(214328346);
		this.button1.Size = new System.Drawing.Size(75, 23);
		this.button1.TabIndex = 3;
		this.button1.Text = StringLookup.GetString(214328330);
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new System.EventHandler(this.button1_Click);
		// 
		// CustomerAccountForm
		// 
		this.AcceptButton = this.cmdok;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.button1;
		this.ClientSize = new System.Drawing.Size(258, 88);
		this.ControlBox = false;
		this.Controls.Add(this.button1);
		this.Controls.Add(this.cmdok);
		this.Controls.Add(this.txtaccountnumber);
		this.Controls.Add(this.lblaccountnumber);
		this.Name = StringLookup.GetString(214352931);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringLookup.GetString(214352918);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
