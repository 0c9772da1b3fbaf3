/*
 * Shows details of an available update from UpdateManager. If the description is an absolute URL,
 * the browser navigates to it. Otherwise the browser is hidden and a read-only text box with the
 * same bounds shows the version, description and download link. Answering No to the prompt hides
 * and closes the form. The download button closes the form only if launching the link succeeds.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Xml.Serialization;
using TORVORIX.Business;
using TORVORIX.Common;

public sealed class UpdateForm2 : Form
{
	private System.ComponentModel.IContainer components;
	private Update objUpdate;
	private System.Windows.Forms.Button button1;
	private System.Windows.Forms.WebBrowser webBrowser1;
	private System.Windows.Forms.Button button2;

	public UpdateForm2()
	{
		InitializeComponent();
	}

	private void NewUpdates_Load(object sender, System.EventArgs e)
	{
		objUpdate = UpdateManager.GetUpdateDetails();
		if (Uri.IsWellFormedUriString(objUpdate.Description, UriKind.Absolute))
			webBrowser1.Url = new Uri(objUpdate.Description);
		else
		{
			webBrowser1.Visible = false;
			Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Bounds = webBrowser1.Bounds, Text = "Versión " + objUpdate.VersionMajor + "." +
				objUpdate.VersionMinor + "." + objUpdate.VersionRevision + "." + objUpdate.VersionBuild + "\r\n" + objUpdate.Description + "\r\n" + objUpdate.DownloadLink });
		}

		if (MessageBox.Show(this, StringLookup.GetString(214353395),
			StringLookup.GetString(214353290), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
		{
			this.Visible = false;
			Close();
		}
	}

	private void button1_Click(object sender, System.EventArgs e)
	{
		Close();
	}

	private void button2_Click(object sender, System.EventArgs e)
	{
		try
		{
			Process.Start(objUpdate.DownloadLink);
			Close();
		}
		catch
		{
			MessageBox.Show(this, StringLookup.GetString(214353277));
		}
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateForm2));
		this.button1 = new System.Windows.Forms.Button();
		this.webBrowser1 = new System.Windows.Forms.WebBrowser();
		this.button2 = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// button1
		// 
		this.button1.Location = new System.Drawing.Point(224, 315);
		this.button1.Name = StringLookup.GetString(214328110);
		this.button1.Size = new System.Drawing.Size(75, 23);
		this.button1.TabIndex = 1;
		this.button1.Text = StringLookup.GetString(214330614);
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new System.EventHandler(this.button1_Click);
		// 
		// webBrowser1
		// 
		this.webBrowser1.Location = new System.Drawing.Point(13, 12);
		this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
		this.webBrowser1.Name = StringLookup.GetString(214353198);
		this.webBrowser1.Size = new System.Drawing.Size(362, 286);
		this.webBrowser1.TabIndex = 2;
		// 
		// button2
		// 
		this.button2.Location = new System.Drawing.Point(88, 315);
		this.button2.Name = StringLookup.GetString(214353183);
		this.button2.Size = new System.Drawing.Size(109, 23);
		this.button2.TabIndex = 3;
		this.button2.Text = StringLookup.GetString(214353165);
		this.button2.UseVisualStyleBackColor = true;
		this.button2.Click += new System.EventHandler(this.button2_Click);
		// 
		// UpdateForm2
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(387, 354);
		this.Controls.Add(this.button2);
		this.Controls.Add(this.webBrowser1);
		this.Controls.Add(this.button1);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.GetString(214328788))));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringLookup.GetString(214352631);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringLookup.GetString(214352601);
		this.Load += new System.EventHandler(this.NewUpdates_Load);
		this.ResumeLayout(false);
	}
}
