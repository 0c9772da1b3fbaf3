/*
 * Shows one department name in a label and lets the user pick one of the given category names for
 * it. The choice is left in selectedCategory when OK closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

namespace TORVORIX.DbMigration
{
    /// <summary>
    /// Asks which of the migrated departments a category of the backup belongs to
    /// </summary>
    public class DepartmentToCategory : Form
    {
        private Label label1;
        private Label lblDepartment;
        private ComboBox cboCategory;
        private Button btnOK;

        /// <summary>
        /// Stays empty until OK is pressed.
        /// </summary>
        public string selectedCategory = string.Empty;

        public DepartmentToCategory(List<Category> categories)
        {
            InitializeComponent();

            foreach (Category category in categories)
            {
                // Categories with an empty name are not offered.
                if (category.Name.Length > 0)
                    cboCategory.Items.Add(category.Name);
            }

            // The first name is preselected, so OK returns a name whenever the list is not empty.
            if (cboCategory.Items.Count > 0)
                cboCategory.SelectedIndex = 0;
        }

        public string department
        {
            get { return lblDepartment.Text; }
            set { lblDepartment.Text = value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            selectedCategory = cboCategory.Text;
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lblDepartment = new Label();
            this.cboCategory = new ComboBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Select the department this category belongs to:";
            // 
            // lblDepartment
            // 
            this.lblDepartment.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblDepartment.Location = new Point(12, 30);
            this.lblDepartment.Name = "lblDepartment";
            this.lblDepartment.Size = new Size(234, 17);
            // 
            // cboCategory
            // 
            this.cboCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCategory.Location = new Point(12, 53);
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.Size = new Size(234, 21);
            this.cboCategory.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(171, 84);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 30);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // DepartmentToCategory
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(258, 124);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cboCategory);
            this.Controls.Add(this.lblDepartment);
            this.Controls.Add(this.label1);
            this.Name = "DepartmentToCategory";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database Migration";
            this.ResumeLayout(false);
        }
    }
}
