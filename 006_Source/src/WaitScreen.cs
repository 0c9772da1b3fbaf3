/*
 * Borderless, centred message box that does not appear in the taskbar. The black form colour shows
 * around a panel inset by 2 pixels, giving a thin black frame, and lblMessage is public so callers
 * can change its text.
 */
namespace TORVORIX.Reports
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class WaitScreen : Form
    {
        private IContainer components;
        private Panel panel1;
        public Label lblMessage;

        public WaitScreen()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.lblMessage = new Label();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Location = new Point(2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x16e, 0x38);
            this.panel1.TabIndex = 0;
            this.lblMessage.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblMessage.Location = new Point(11, 8);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(0x15a, 0x2a);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Please Wait...";
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            base.ClientSize = new Size(370, 60);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "WaitScreen";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Please Wait...";
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
