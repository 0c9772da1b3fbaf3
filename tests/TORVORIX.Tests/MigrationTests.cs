/*
 * Drives the migration tool's department-to-category dialog directly. The test shows the dialog,
 * picks an entry in its combo box and clicks OK, then reads the choice back from a public field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORVORIX.Common;
using TORVORIX.DbMigration;
using Xunit;

namespace TORVORIX.Tests
{
    public class MigrationTests
    {
        [Fact]
        public void DepartmentToCategoryReturnsTheCategoryTheUserPicked()
        {
            // The middle category has no name, and the assertion below expects it to be left out
            // of the combo box.
            List<Category> migrated = new List<Category> { new Category { Name = "Bebidas" }, new Category(), new Category { Name = "Abarrotes" } };
            DepartmentToCategory form = new DepartmentToCategory(migrated);
            form.department = "Refrescos";
            form.Show();

            ComboBox categories = (ComboBox)form.Controls["cboCategory"];
            Assert.Equal(new[] { "Bebidas", "Abarrotes" }, categories.Items.Cast<string>());
            categories.SelectedItem = "Abarrotes";
            ((Button)form.Controls["btnOK"]).PerformClick();

            Assert.Equal("Abarrotes", form.selectedCategory);
        }
    }
}
