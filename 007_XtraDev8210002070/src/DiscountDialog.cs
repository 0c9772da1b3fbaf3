using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class DiscountDialog : Form
{
  public double DiscountFactor;
  public string DiscountMode = "%";

  public DiscountDialog()
  {
  }
}
