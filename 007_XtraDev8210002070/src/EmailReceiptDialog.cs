using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class EmailReceiptDialog : Form
{
  public TextBox axp = new TextBox();
  public bool axh;

  public EmailReceiptDialog()
  {
  }
}
