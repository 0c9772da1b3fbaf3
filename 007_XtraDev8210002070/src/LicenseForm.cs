/*
 * An activation dialog. On load it first checks for an existing license file and then checks the
 * version string; if neither applies, it shows the product key, decrypted from the first line of
 * the product key file. Purchase rereads that key and asks RegistrationManager for a link. The
 * link chosen depends on whether the lower-cased version string contains a lookup value, and it is
 * opened with the default handler. Activate encrypts the typed key into the license file, using
 * the same lookup key that decryption uses, and then asks RegistrationManager to validate it.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Xml.Serialization;
using System.IO;

using TORVORIX.Business;
using TORVORIX.Common;

public sealed class LicenseForm : Form
{
	private System.ComponentModel.IContainer components;
	private RegistrationManager objRegistration = new RegistrationManager();

	private System.Windows.Forms.Label lblmsg;
	private System.Windows.Forms.Label lblactivation;
	private System.Windows.Forms.TextBox txtlicensekey;
	private System.Windows.Forms.Label lblproductkeyname;
	private System.Windows.Forms.Label lblplease;
	private System.Windows.Forms.Button cmdpurchase;
	private System.Windows.Forms.Button cmdactivate;

	public LicenseForm()
	{
		InitializeComponent();
	}

	private void frmActivation_Load(object sender, System.EventArgs e)
	{
		// An existing license file only produces a message. The form stays open, and the product
		// key label keeps its designer text.
		if (File.Exists(Utility.LicenseFile))
		{
			System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214353620));
			return;
		}

		// When the version string contains this lookup value, the form shows a message and closes
		// before the product key file is read.
		if (Utility.GetVersionInformation().Contains(StringLookup.GetString(214353572)))
		{
			MessageBox.Show(StringLookup.GetString(214353555));

			Close();
			return;
		}

		if (File.Exists(Utility.ProductKeyFile))
		{
			StreamReader objActivation = new StreamReader(Utility.ProductKeyFile);
			lblproductkeyname.Text = Utility.Encryption.Decrypt(objActivation.ReadLine(), StringLookup.GetString(214331618));
			objActivation.Close();
			objActivation.Dispose();
		}
		else
			System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214353508));
	}

	private void cmdpurchase_Click(object sender, System.EventArgs e)
	{
		StreamReader objActivation = new StreamReader(Utility.ProductKeyFile);
		string strProductKey = Utility.Encryption.Decrypt(objActivation.ReadLine(), StringLookup.GetString(214331618));
		objActivation.Close();
		objActivation.Dispose();

		string url = String.Empty;
		if (Utility.GetVersionInformation().ToLower().Contains(StringLookup.GetString(214314959)))
			url = objRegistration.GetPurchaseLink(StringLookup.GetString(214314959));
		else
			url = objRegistration.GetPurchaseLink(StringLookup.GetString(214314942));

		// An empty link falls back to a fixed lookup address. In both branches, if Process.Start
		// throws Win32Exception, the address is shown in a message box instead.
		if (url.Length == 0)
		{
			System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214314920));

			try { Process.Start(StringLookup.GetString(214314767)); } catch (System.ComponentModel.Win32Exception) { MessageBox.Show(StringLookup.GetString(214314767)); }
		}
		else
		{
			System.Windows.Forms.MessageBox.Show(this, StringLookup.GetString(214314203) + strProductKey +
				StringLookup.GetString(214314119),
				StringLookup.GetString(214314059), MessageBoxButtons.OK, MessageBoxIcon.Information);

			try { Process.Start(url); } catch (System.ComponentModel.Win32Exception) { MessageBox.Show(url); }
		}
	}

	private void cmdActivate_Click(object sender, System.EventArgs e)
	{
		if (txtlicensekey.Text.Length > 0)
		{
			// The license file is overwritten before validation runs, so the typed key stays on
			// disk even when ValidateLicense returns false.
			StreamWriter objWriter = new StreamWriter(Utility.LicenseFile);
			objWriter.Write(Utility.Encryption.Encrypt(txtlicensekey.Text, StringLookup.GetString(214331618)));
			objWriter.Flush();
			objWriter.Close();
			objWriter.Dispose();

			if (objRegistration.ValidateLicense())
			{
				System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214353915));
			}
			else
				MessageBox.Show(StringLookup.GetString(214353818));
		}
		else
			System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214353787));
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
		this.lblmsg = new System.Windows.Forms.Label();
		this.lblactivation = new System.Windows.Forms.Label();
		this.txtlicensekey = new System.Windows.Forms.TextBox();
		this.lblproductkeyname = new System.Windows.Forms.Label();
		this.lblplease = new System.Windows.Forms.Label();
		this.cmdpurchase = new System.Windows.Forms.Button();
		this.cmdactivate = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// lblmsg
		// 
		this.lblmsg.Location = new System.Drawing.Point(12, 9);
		this.lblmsg.Name = StringLookup.GetString(214329031);
		this.lblmsg.Size = new System.Drawing.Size(290, 91);
		this.lblmsg.TabIndex = 0;
		this.lblmsg.Text = resources.GetString(StringLookup.GetString(214353150));
		// 
		// lblactivation
		// 
		this.lblactivation.AutoSize = true;
		this.lblactivation.Location = new System.Drawing.Point(12, 109);
		this.lblactivation.Name = StringLookup.GetString(214334463);
		this.lblactivation.Size = new System.Drawing.Size(75, 13);
		this.lblactivation.TabIndex = 1;
		this.lblactivation.Text = StringLookup.GetString(214353132);
		// 
		// txtlicensekey
		// 
		this.txtlicensekey.Location = new System.Drawing.Point(112, 128);
		this.txtlicensekey.Name = StringLookup.GetString(214311335);
		this.txtlicensekey.Size = new System.Drawing.Size(181, 20);
		this.txtlicensekey.TabIndex = 2;
		// 
		// lblproductkeyname
		// 
		this.lblproductkeyname.AutoSize = true;
		this.lblproductkeyname.Location = new System.Drawing.Point(109, 109);
		this.lblproductkeyname.Name = StringLookup.GetString(214314663);
		this.lblproductkeyname.Size = new System.Drawing.Size(79, 13);
		this.lblproductkeyname.TabIndex = 3;
		this.lblproductkeyname.Text = StringLookup.GetString(214314663);
		// 
		// lblplease
		// 
		this.lblplease.AutoSize = true;
		this.lblplease.Location = new System.Drawing.Point(12, 131);
		this.lblplease.Name = StringLookup.GetString(214319160);
		this.lblplease.Size = new System.Drawing.Size(94, 13);
		this.lblplease.TabIndex = 4;
		this.lblplease.Text = StringLookup.GetString(214311358);
		// 
		// cmdpurchase
		// 
		this.cmdpurchase.Location = new System.Drawing.Point(66, 159);
		this.cmdpurchase.Name = StringLookup.GetString(214353104);
		this.cmdpurchase.Size = new System.Drawing.Size(75, 23);
		this.cmdpurchase.TabIndex = 5;
		this.cmdpurchase.Text = StringLookup.GetString(214353088);
		this.cmdpurchase.UseVisualStyleBackColor = true;
		this.cmdpurchase.Click += new System.EventHandler(this.cmdpurchase_Click);
		// 
		// cmdactivate
		// 
		this.cmdactivate.Location = new System.Drawing.Point(163, 159);
		this.cmdactivate.Name = StringLookup.GetString(214353074);
		this.cmdactivate.Size = new System.Drawing.Size(75, 23);
		this.cmdactivate.TabIndex = 6;
		this.cmdactivate.Text = StringLookup.GetString(214314594);
		this.cmdactivate.UseVisualStyleBackColor = true;
		this.cmdactivate.Click += new System.EventHandler(this.cmdActivate_Click);
		// 
		// LicenseForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(305, 194);
		this.Controls.Add(this.cmdactivate);
		this.Controls.Add(this.cmdpurchase);
		this.Controls.Add(this.lblplease);
		this.Controls.Add(this.lblproductkeyname);
		this.Controls.Add(this.txtlicensekey);
		this.Controls.Add(this.lblactivation);
		this.Controls.Add(this.lblmsg);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.GetString(214328788))));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringLookup.GetString(214314594);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringLookup.GetString(214314594);
		this.Load += new System.EventHandler(this.frmActivation_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
