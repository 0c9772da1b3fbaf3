using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class DepartmentManagementForm : Form
{
  public DepartmentManagementForm()
  {
  }
}
