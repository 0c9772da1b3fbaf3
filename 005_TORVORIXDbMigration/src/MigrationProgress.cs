/*
 * Shows a fixed message and a public progress bar that the caller moves itself; with no control
 * box, the form has no close button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORVORIX.DbMigration
{
    /// <summary>
    /// Shows how far the migration has got
    /// </summary>
    public class MigrationProgress : Form
    {
        private Label label1;
        public ProgressBar prgStatus;

        public MigrationProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.prgStatus = new ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Migrating your data, please wait...";
            // 
            // prgStatus
            // 
            this.prgStatus.Location = new Point(12, 35);
            this.prgStatus.Name = "prgStatus";
            this.prgStatus.Size = new Size(300, 23);
            // 
            // MigrationProgress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(324, 70);
            this.ControlBox = false;
            this.Controls.Add(this.prgStatus);
            this.Controls.Add(this.label1);
            this.Name = "MigrationProgress";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database Migration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
