using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// SKELETON - replaced by the real form.
/// </summary>
public sealed class ProductEditForm : Form
{
  public bool IsNewProduct;
  public string ProductCode = string.Empty;
  public Product SelectedProduct;

  public ProductEditForm()
  {
  }
}
