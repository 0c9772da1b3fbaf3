using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class EmployeeEditForm : Form
{
  public bool IsNewEmployee;
  public Employee SelectedEmployee;

  public EmployeeEditForm()
  {
  }
}
