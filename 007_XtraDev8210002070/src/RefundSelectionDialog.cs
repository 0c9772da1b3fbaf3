using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class RefundSelectionDialog : Form
{
  public int axt;
  public bool axu;
  public double axs;

  public RefundSelectionDialog()
  {
  }
}
