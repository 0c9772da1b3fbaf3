/*
 * Lists product categories and lets the user add, rename or delete them through ProductManager.
 * The list box holds only category names, while categorieslist holds the Category objects in the
 * same order, so a selected index leads back to its record. RefreshListBox reloads both after each
 * successful change. Names are typed into a modal TextInputForm2, whose EnteredText is read after
 * the dialog closes. When the manager reports a failure, a message box is shown and the list is
 * left unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

public sealed class CategoryManagerForm : Form
{
    /// <summary>
    /// Shared by every handler for reading and changing categories.
    /// </summary>
    ProductManager productmanager = new ProductManager();
    //to keep track of which row of the list box are we deleting, updating or retrieving product
    List<Category> categorieslist = new List<Category>();

    #region CONSTRUCTOR
    public CategoryManagerForm()
    {
        InitializeComponent();
    }
    #endregion

    #region FORM METHODS

    private void CategoryManagerForm_Load(object sender, EventArgs e)
    {
        RefreshListBox();
    }

    //encapsulation
    void RefreshListBox()
    {
        //materialize the list
        categorieslist = productmanager.GetCategories();
        // A null list means the categories could not be read, so the form reports the error and
        // closes itself, even when called from Load.
        if (categorieslist == null)
        {
            MessageBox.Show(Resources.GetString(Prompts.RETRIEVE_CATEGORY_ERROR), Resources.GetString(Captions.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.Close();
            return;
        }
        //clear out the list box
        categories_list_box.Items.Clear();
        // Names are added in list order, so list box index i matches categorieslist[i], which the
        // edit handler relies on to find the id.
        foreach (Category c in categorieslist)
        {
            categories_list_box.Items.Add(c.Name);
        }
    }

    private void add_category_btn_Click(object sender, EventArgs e)
    {
        //open a text input form to get the input of new category
        TextInputForm2 cefrm = new TextInputForm2();
        cefrm.Text = Resources.GetString(Prompts.NEW_CATEGORY);
        // The dialog is modal, so EnteredText is read only after the user closes it.
        cefrm.ShowDialog();
        String categoryname = cefrm.EnteredText;
        cefrm.Dispose();
        // An empty name skips the insert and leaves the list as it was.
        if (categoryname.Length > 0)
        {
            bool ok = productmanager.InsertNewCategory(categoryname);
            if (ok == false)
            {
                MessageBox.Show(Resources.GetString(Prompts.NEW_CATEGORY_FAIL), Resources.GetString(Captions.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                RefreshListBox();
            }
        }
    }

    private void edit_category_btn_Click(object sender, EventArgs e)
    {
        if (categories_list_box.SelectedItem == null)
        {
            MessageBox.Show(Resources.GetString(Prompts.NO_CATEGORY_ROW_SELECTED));
            return;
        }
        //materialize the form
        TextInputForm2 cefrm = new TextInputForm2();
        // Fills the dialog with the selected name so the user edits it rather than retyping it.
        cefrm.EnteredText = categories_list_box.SelectedItem.ToString();
        cefrm.ShowDialog();
        String categoryname = cefrm.EnteredText;
        cefrm.Dispose();
        if (categoryname.Length > 0)
        {
            // The id is looked up by index in categorieslist, which stays aligned with the list
            // box because RefreshListBox rebuilds both together.
            Guid categoryid = categorieslist[categories_list_box.SelectedIndex].Id;

            bool ok = productmanager.EditCategory(categoryname, categoryid);
            if (ok == false)
            {
                MessageBox.Show(Resources.GetString(Prompts.UPDATE_CATEGORY_FAIL), Resources.GetString(Captions.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                RefreshListBox();
            }
        }
    }

    private void delete_category_btn_Click(object sender, EventArgs e)
    {
        // With one category or none left, the delete is refused, so this form never removes the
        // last category.
        if (categories_list_box.Items.Count > 1)
        {
            if (categories_list_box.SelectedItems.Count > 0)
            {
                DialogResult dr = MessageBox.Show(Resources.GetString(Prompts.DELETE_CATEGORY), Resources.GetString(Captions.CONFIRMATION), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    // Unlike edit, deletion passes the category name, not its id.
                    if (productmanager.DeleteCategory(categories_list_box.SelectedItem.ToString()) == false)
                    {
                        MessageBox.Show(Resources.GetString(Prompts.DELETE_CATEGORY_FAIL));
                        return;
                    }
                    else
                    {
                        RefreshListBox();
                    }
                }
            }
            else
            {
                MessageBox.Show(Resources.GetString(Prompts.NO_CATEGORY_ROW_SELECTED));
            }
        }
        else
        {
            MessageBox.Show(Resources.GetString(Prompts.LAST_CATEGORY_CANNOT_DELETED));
        }
    }

    private void close_btn_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    #endregion

    #region DESIGNER
    private IContainer components = null;
    private Button delete_category_btn;
    private Button edit_category_btn;
    private Button close_btn;
    private Button add_category_btn;
    private ListBox categories_list_box;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.delete_category_btn = new Button();
        this.edit_category_btn = new Button();
        this.close_btn = new Button();
        this.add_category_btn = new Button();
        this.categories_list_box = new ListBox();
        this.SuspendLayout();
        // delete_category_btn
        this.delete_category_btn.Location = new Point(192, 94);
        this.delete_category_btn.Name = "delete_category_btn";
        this.delete_category_btn.Size = new Size(75, 35);
        this.delete_category_btn.TabIndex = 9;
        this.delete_category_btn.Text = "Eliminar";
        this.delete_category_btn.UseVisualStyleBackColor = true;
        this.delete_category_btn.Click += new EventHandler(this.delete_category_btn_Click);
        // edit_category_btn
        this.edit_category_btn.Location = new Point(192, 53);
        this.edit_category_btn.Name = "edit_category_btn";
        this.edit_category_btn.Size = new Size(75, 35);
        this.edit_category_btn.TabIndex = 8;
        this.edit_category_btn.Text = "Editar";
        this.edit_category_btn.UseVisualStyleBackColor = true;
        this.edit_category_btn.Click += new EventHandler(this.edit_category_btn_Click);
        // close_btn
        this.close_btn.Location = new Point(192, 135);
        this.close_btn.Name = "close_btn";
        this.close_btn.Size = new Size(75, 35);
        this.close_btn.TabIndex = 7;
        this.close_btn.Text = "Cerrar";
        this.close_btn.UseVisualStyleBackColor = true;
        this.close_btn.Click += new EventHandler(this.close_btn_Click);
        // add_category_btn
        this.add_category_btn.Location = new Point(192, 12);
        this.add_category_btn.Name = "add_category_btn";
        this.add_category_btn.Size = new Size(75, 35);
        this.add_category_btn.TabIndex = 6;
        this.add_category_btn.Text = "Agregar";
        this.add_category_btn.UseVisualStyleBackColor = true;
        this.add_category_btn.Click += new EventHandler(this.add_category_btn_Click);
        // categories_list_box
        this.categories_list_box.FormattingEnabled = true;
        this.categories_list_box.Location = new Point(12, 12);
        this.categories_list_box.Name = "categories_list_box";
        this.categories_list_box.Size = new Size(174, 160);
        this.categories_list_box.TabIndex = 5;
        // form
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(277, 184);
        this.ControlBox = false;
        this.Controls.Add(this.delete_category_btn);
        this.Controls.Add(this.edit_category_btn);
        this.Controls.Add(this.close_btn);
        this.Controls.Add(this.add_category_btn);
        this.Controls.Add(this.categories_list_box);
        this.Name = "CategoryManagerForm";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Categorías";
        this.Load += new EventHandler(this.CategoryManagerForm_Load);
        this.ResumeLayout(false);
    }
    #endregion
}
