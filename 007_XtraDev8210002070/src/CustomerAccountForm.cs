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

	private System.Windows.Forms.Label lblactivation;
	private System.Windows.Forms.TextBox txtlicensekey;

	private System.Windows.Forms.Button cmdactivate;
	private System.Windows.Forms.Button button1;

	public CustomerAccountForm()
	{
		InitializeComponent();
	}

	private void cmdActivate_Click(object sender, System.EventArgs e)
	{
		if (txtlicensekey.Text.Length > 0)
		{
			Utility.CustomerAccount = txtlicensekey.Text;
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
	private void InitializeComponent()
	{
		this.lblactivation = new System.Windows.Forms.Label();
		this.txtlicensekey = new System.Windows.Forms.TextBox();
		this.cmdactivate = new System.Windows.Forms.Button();
		this.button1 = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// lblactivation
		// 
		this.lblactivation.AutoSize = true;
		this.lblactivation.Location = new System.Drawing.Point(12, 15);
		this.lblactivation.Name = StringLookup.GetString(214329031);
		this.lblactivation.Size = new System.Drawing.Size(96, 13);
		this.lblactivation.TabIndex = 0;
		this.lblactivation.Text = StringLookup.GetString(214352970);
		// 
		// txtlicensekey
		// 
		this.txtlicensekey.Location = new System.Drawing.Point(112, 12);
		this.txtlicensekey.Name = StringLookup.GetString(214352946);
		this.txtlicensekey.Size = new System.Drawing.Size(128, 20);
		this.txtlicensekey.TabIndex = 1;
		// 
		// cmdactivate
		// 
		this.cmdactivate.Location = new System.Drawing.Point(51, 54);
		this.cmdactivate.Name = StringLookup.GetString(214323763);
		this.cmdactivate.Size = new System.Drawing.Size(75, 23);
		this.cmdactivate.TabIndex = 2;
		this.cmdactivate.Text = StringLookup.GetString(214323759);
		this.cmdactivate.UseVisualStyleBackColor = true;
		this.cmdactivate.Click += new System.EventHandler(this.cmdActivate_Click);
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
		this.AcceptButton = this.cmdactivate;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.button1;
		this.ClientSize = new System.Drawing.Size(258, 88);
		this.ControlBox = false;
		this.Controls.Add(this.button1);
		this.Controls.Add(this.cmdactivate);
		this.Controls.Add(this.txtlicensekey);
		this.Controls.Add(this.lblactivation);
		this.Name = StringLookup.GetString(214352931);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringLookup.GetString(214352918);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
