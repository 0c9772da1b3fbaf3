using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class MassEmailForm : Form
{
  public MassEmailForm()
  {
  }
}
