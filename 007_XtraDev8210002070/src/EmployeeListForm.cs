/*
 * Shows employees from EmployeeManager in a read-only, full-row-select grid, with new, edit and
 * delete actions. RefreshEmployeeList rebinds the grid to the first table's DefaultView and then
 * calls the resize handler directly, so formatting and sorting are reapplied after every rebind.
 * New and edit open EmployeeEditForm modally and reload the list only when its IsNewEmployee flag
 * is set. Delete asks for confirmation first and reloads only when the delete succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using TORVORIX.Business;
using TORVORIX.Common;

public sealed class EmployeeListForm : Form
{
	private System.ComponentModel.IContainer components;
	private C1.Win.C1Sizer.C1SizerLight c1SizerLight1;
	private System.Windows.Forms.DataGridView dataGridView1;
	private System.Windows.Forms.Button cmddelete;
	private System.Windows.Forms.Button cmdedit;
	private System.Windows.Forms.Button cmdnew;

	private EmployeeManager objemp = new EmployeeManager();

	public EmployeeListForm()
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
		this.components = new System.ComponentModel.Container();
		System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmployeeListForm));
		this.c1SizerLight1 = new C1.Win.C1Sizer.C1SizerLight(this.components);
		this.dataGridView1 = new System.Windows.Forms.DataGridView();
		this.cmddelete = new System.Windows.Forms.Button();
		this.cmdedit = new System.Windows.Forms.Button();
		this.cmdnew = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)(this.c1SizerLight1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
		this.SuspendLayout();
		// 
		// dataGridView1
		// 
		this.dataGridView1.AllowUserToAddRows = false;
		this.dataGridView1.AllowUserToDeleteRows = false;
		cellStyle.BackColor = System.Drawing.Color.FromArgb(((((byte)(255)))), ((((byte)(224)))), ((((byte)(192)))));
		this.dataGridView1.AlternatingRowsDefaultCellStyle = cellStyle;
		this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.dataGridView1.Location = new System.Drawing.Point(12, 12);
		this.dataGridView1.Name = StringLookup.GetString(214352775);
		this.dataGridView1.ReadOnly = true;
		this.dataGridView1.RowHeadersVisible = false;
		this.dataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.dataGridView1.ShowEditingIcon = false;
		this.dataGridView1.Size = new System.Drawing.Size(395, 259);
		this.dataGridView1.TabIndex = 27;
		this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
		// 
		// cmddelete
		// 
		this.cmddelete.Location = new System.Drawing.Point(332, 277);
		this.cmddelete.Name = StringLookup.GetString(214325227);
		this.cmddelete.Size = new System.Drawing.Size(75, 30);
		this.cmddelete.TabIndex = 30;
		this.cmddelete.Text = StringLookup.GetString(214325211);
		this.cmddelete.UseVisualStyleBackColor = true;
		this.cmddelete.Click += new System.EventHandler(this.cmddelete_Click);
		// 
		// cmdedit
		// 
		this.cmdedit.Location = new System.Drawing.Point(251, 277);
		this.cmdedit.Name = StringLookup.GetString(214325204);
		this.cmdedit.Size = new System.Drawing.Size(75, 30);
		this.cmdedit.TabIndex = 29;
		this.cmdedit.Text = StringLookup.GetString(214325190);
		this.cmdedit.UseVisualStyleBackColor = true;
		this.cmdedit.Click += new System.EventHandler(this.cmdedit_Click);
		// 
		// cmdnew
		// 
		this.cmdnew.Location = new System.Drawing.Point(170, 277);
		this.cmdnew.Name = StringLookup.GetString(214367737);
		this.cmdnew.Size = new System.Drawing.Size(75, 30);
		this.cmdnew.TabIndex = 28;
		this.cmdnew.Text = StringLookup.GetString(214334222);
		this.cmdnew.UseVisualStyleBackColor = true;
		this.cmdnew.Click += new System.EventHandler(this.cmdnew_Click);
		// 
		// EmployeeListForm
		//
		this.c1SizerLight1.SetAutoResize(this, true);
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(422, 316);
		this.Controls.Add(this.cmddelete);
		this.Controls.Add(this.cmdedit);
		this.Controls.Add(this.cmdnew);
		this.Controls.Add(this.dataGridView1);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.GetString(214328788))));
		this.MinimizeBox = false;
		this.Name = StringLookup.GetString(214352746);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringLookup.GetString(214352729);
		this.Load += new System.EventHandler(this.frmEmployees_Load);
		((System.ComponentModel.ISupportInitialize)(this.c1SizerLight1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
		this.ResumeLayout(false);
	}
	private void frmEmployees_Load(object sender, EventArgs e)
	{
		RefreshEmployeeList();
	}

	private void RefreshEmployeeList()
	{
		dataGridView1.AutoGenerateColumns = true;
		dataGridView1.DataSource = objemp.GetEmployeeList().Tables[0].DefaultView;
		dataGridView1_Resize(this, null);
	}

	private void dataGridView1_Resize(object sender, EventArgs e)
	{
		// The handler also runs on resize before any data is bound. The lines below index columns
		// 1 and 2, so they need a bound table with at least three columns.
		if (dataGridView1.Columns.Count == 0)
			return;
		dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
		dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
		dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.SeaShell;
		dataGridView1.Columns[2].DefaultCellStyle.Format = StringLookup.GetString(214352717);

		// Re-sorting on every rebind and resize keeps rows in ascending order of column 1.
		dataGridView1.Sort(dataGridView1.Columns[1], System.ComponentModel.ListSortDirection.Ascending);
	}

	private void cmdnew_Click(object sender, EventArgs e)
	{
		EmployeeEditForm objfrmEmployee = new EmployeeEditForm();
		objfrmEmployee.ShowDialog();

		if (objfrmEmployee.IsNewEmployee)
			RefreshEmployeeList();
		objfrmEmployee.Dispose();
	}

	private void cmdedit_Click(object sender, EventArgs e)
	{
		if (dataGridView1.SelectedRows.Count == 0)
			return;

		EmployeeEditForm objfrmEmployee = new EmployeeEditForm();
		// Column 0 of the first selected row supplies the key passed to GetEmployee.
		objfrmEmployee.SelectedEmployee = objemp.GetEmployee(dataGridView1.SelectedRows[0].Cells[0].Value.ToString());
		objfrmEmployee.ShowDialog();

		if (objfrmEmployee.IsNewEmployee)
			RefreshEmployeeList();
		objfrmEmployee.Dispose();
	}

	private void cmddelete_Click(object sender, EventArgs e)
	{
		if (dataGridView1.SelectedRows.Count == 0)
			return;

		// When the grid holds exactly one row, delete is refused with a message, so the last
		// employee cannot be removed here.
		if (dataGridView1.Rows.Count == 1)
		{
			MessageBox.Show(StringLookup.GetString(214352709));
			return;
		}

		if (System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214352643),
			StringLookup.GetString(214324958), MessageBoxButtons.YesNo,
			MessageBoxIcon.Question) == DialogResult.Yes)
		{
			// If DeleteEmployee returns false, an error box is shown and the grid is left
			// unchanged.
			if (!objemp.DeleteEmployee(dataGridView1.SelectedRows[0].Cells[0].Value.ToString()))
			{
				System.Windows.Forms.MessageBox.Show(StringLookup.GetString(214352073),
					StringLookup.GetString(214328577), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			else
				RefreshEmployeeList();
		}
	}
}
