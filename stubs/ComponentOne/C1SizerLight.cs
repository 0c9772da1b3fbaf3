// Stand-in for ComponentOne's C1SizerLight (C1.Win.C1Sizer), not the vendor's component: it keeps a form's
// controls in proportion when the form is resized, which is all the TORVORIX POS forms ask of it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    public class C1SizerLight : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, Rectangle> _bounds = new Dictionary<Control, Rectangle>();
        private Form _form;
        private Size _designSize;

        public C1SizerLight()
        {
        }

        public C1SizerLight(IContainer container)
        {
            container.Add(this);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Resizes the controls of the form in proportion whenever the form is resized.
        /// </summary>
        public void SetAutoResize(Form form, bool autoResize)
        {
            if (!autoResize)
                return;
            _form = form;
            _form.Load += delegate { Record(_form); _designSize = _form.ClientSize; };
            _form.Resize += delegate { Scale(); };
        }

        private void Record(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                _bounds[control] = control.Bounds;
                Record(control);
            }
        }

        private void Scale()
        {
            if (_designSize.Width == 0 || _designSize.Height == 0 || _form.WindowState == FormWindowState.Minimized)
                return;
            float x = (float)_form.ClientSize.Width / _designSize.Width;
            float y = (float)_form.ClientSize.Height / _designSize.Height;
            foreach (KeyValuePair<Control, Rectangle> entry in _bounds)
            {
                Rectangle r = entry.Value;
                entry.Key.Bounds = new Rectangle((int)(r.X * x), (int)(r.Y * y), (int)(r.Width * x), (int)(r.Height * y));
            }
        }
    }
}
