/*
 * A dialog that sets one appSettings entry in the executable's configuration file. The value
 * written depends on whether rdolocal is checked. The file is then saved and the section
 * refreshed, so later ConfigurationManager reads see the new value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

public sealed class SettingsForm : Form
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label lblserverwarning;
	private System.Windows.Forms.RadioButton rdolocal;
	private System.Windows.Forms.RadioButton rdoglobal;
	private System.Windows.Forms.Button cmdsave;

	public SettingsForm()
	{
		InitializeComponent();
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
		this.lblserverwarning = new System.Windows.Forms.Label();
		this.rdolocal = new System.Windows.Forms.RadioButton();
		this.rdoglobal = new System.Windows.Forms.RadioButton();
		this.cmdsave = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// lblserverwarning
		// 
		this.lblserverwarning.AutoSize = true;
		this.lblserverwarning.Location = new System.Drawing.Point(11, 11);
		this.lblserverwarning.Name = StringLookup.GetString(214329031);
		this.lblserverwarning.Size = new System.Drawing.Size(201, 13);
		this.lblserverwarning.TabIndex = 0;
		this.lblserverwarning.Text = StringLookup.GetString(214352467);
		// 
		// rdolocal
		// 
		this.rdolocal.AutoSize = true;
		this.rdolocal.Location = new System.Drawing.Point(37, 35);
		this.rdolocal.Name = StringLookup.GetString(214352416);
		this.rdolocal.Size = new System.Drawing.Size(89, 17);
		this.rdolocal.TabIndex = 1;
		this.rdolocal.TabStop = true;
		this.rdolocal.Text = StringLookup.GetString(214352412);
		this.rdolocal.UseVisualStyleBackColor = true;
		// 
		// rdoglobal
		// 
		this.rdoglobal.AutoSize = true;
		this.rdoglobal.Location = new System.Drawing.Point(37, 58);
		this.rdoglobal.Name = StringLookup.GetString(214352384);
		this.rdoglobal.Size = new System.Drawing.Size(148, 17);
		this.rdoglobal.TabIndex = 2;
		this.rdoglobal.TabStop = true;
		this.rdoglobal.Text = StringLookup.GetString(214352883);
		this.rdoglobal.UseVisualStyleBackColor = true;
		// 
		// cmdsave
		// 
		this.cmdsave.Location = new System.Drawing.Point(74, 85);
		this.cmdsave.Name = StringLookup.GetString(214352850);
		this.cmdsave.Size = new System.Drawing.Size(75, 23);
		this.cmdsave.TabIndex = 3;
		this.cmdsave.Text = StringLookup.GetString(214328125);
		this.cmdsave.UseVisualStyleBackColor = true;
		this.cmdsave.Click += new System.EventHandler(this.cmdsave_Click);
		// 
		// SettingsForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(222, 120);
		this.ControlBox = false;
		this.Controls.Add(this.cmdsave);
		this.Controls.Add(this.rdoglobal);
		this.Controls.Add(this.rdolocal);
		this.Controls.Add(this.lblserverwarning);
		this.Name = StringLookup.GetString(214352844);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringLookup.GetString(214352829);
		this.Load += new System.EventHandler(this.frmServerType_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void cmdsave_Click(object sender, EventArgs e)
	{
		Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

		// The indexer returns null for a missing key, so this entry must already exist in
		// appSettings. Otherwise setting Value throws.
		if (rdolocal.Checked)
			config.AppSettings.Settings[StringLookup.GetString(214329459)].Value = StringLookup.GetString(214329453);
		else
			config.AppSettings.Settings[StringLookup.GetString(214329459)].Value = StringLookup.GetString(214352804);

		config.Save(ConfigurationSaveMode.Modified);
		ConfigurationManager.RefreshSection(StringLookup.GetString(214352785));
		Close();
	}

	private void frmServerType_Load(object sender, EventArgs e)
	{
		Activate();
	}
}
