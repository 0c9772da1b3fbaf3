// Stand-in for DevExpress XtraEditors' ProgressBarControl and MarqueeProgressBarControl, not the vendor's
// components: WinForms' own progress bar with the members the update launcher uses.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBar
    {
        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();

        public int Position
        {
            get { return Value; }
            set { Value = value; }
        }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            Properties = new RepositoryItemMarqueeProgressBar(this);
        }

        public RepositoryItemMarqueeProgressBar Properties { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItemProgressBar
    {
        private readonly ProgressBar _bar;

        public RepositoryItemMarqueeProgressBar(ProgressBar bar)
        {
            _bar = bar;
        }

        public bool Stopped
        {
            get { return _bar.MarqueeAnimationSpeed == 0; }
            // Clearing Stopped always sets the speed to a fixed 100 and discards any earlier
            // speed. DevExpress instead keeps Stopped separate from the animation speed.
            set { _bar.MarqueeAnimationSpeed = value ? 0 : 100; }
        }
    }
}
