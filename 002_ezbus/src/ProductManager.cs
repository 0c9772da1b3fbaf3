/*
 * Business-layer facade for products, departments and categories, passing most calls straight to a
 * DataAccess instance. DeleteProduct also keeps the autocomplete file in step: after a successful
 * database delete, it rewrites AutoComplete.dat without that product's lines and sets a shared
 * Utility flag. CheckCategoryExists does its lookup in memory over the full category list instead
 * of asking the data layer directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public class ProductManager
    {
        Data.DataAccess _DataAccess = new Data.DataAccess();

        public ProductManager() { }

        public Product GetProduct(string productId)
        {
            return _DataAccess.GetProduct(productId);
        }

        public DataSet GetProductList()
        {
            return _DataAccess.GetProductList();
        }

        public DataSet GetProductInventoryList()
        {
            return _DataAccess.GetProductInventoryList();
        }

        public Product GetTransactionItem(Guid OrderId, string ProductId)
        {
            return _DataAccess.GetTransactionItem(OrderId, ProductId);
        }

        public bool InsertNewProduct(Product product)
        {
            return _DataAccess.InsertNewProduct(product);
        }

        public bool EditProduct(Product product)
        {
            return _DataAccess.EditProduct(product);
        }

        public bool DeleteProduct(string productId)
        {
            // The autocomplete file is touched only when the database delete succeeds, so a failed
            // delete leaves both the database row and the file as they were.
            if (_DataAccess.DeleteProduct(productId))
            {
                // If we're using auto-complete removed the shortcode from the entries list
                String autoCompleteListFile = Utility.AppFolderPath + "AutoComplete.dat";
                if (File.Exists(autoCompleteListFile))
                {
                    // The kept lines are collected in memory and the reader is closed before the
                    // writer opens, because the same path is read and then overwritten.
                    ArrayList alEntries = new ArrayList();
                    StreamReader sr = new StreamReader(autoCompleteListFile);
                    String fileLine;
                    while (!sr.EndOfStream)
                    {
                        fileLine = sr.ReadLine();
                        // The match is on the id plus the " - " separator, so deleting "A1" drops
                        // "A1 - Widget" but keeps "A12 - Gadget".
                        if (!fileLine.StartsWith(productId + " - "))
                        {
                            alEntries.Add(fileLine);
                        }
                    }
                    sr.Close();
                    sr.Dispose();

                    // This StreamWriter constructor truncates the file, so it ends up holding
                    // exactly the kept lines.
                    StreamWriter sw = new StreamWriter(autoCompleteListFile);
                    foreach (String sLine in alEntries)
                    {
                        sw.WriteLine(sLine);
                    }
                    sw.Close();
                    sw.Dispose();
                    // The flag is set only when the file existed and was rewritten; a missing file
                    // still returns true without setting it.
                    Utility.UpdateAutocompleteEntries = true;
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Every call from here passes true as the third argument, and the method returns nothing,
        /// so callers get no success signal.
        /// </summary>
        public void UpdateInventoryLevel(string ProductId, int Quantity)
        {
            // IsAdd indicates whether we're using the value given or subtracting it from the current inventory level
            _DataAccess.UpdateInventoryLevel(ProductId, Quantity, true);
        }

        public bool AdjustInventoryLevel(string productId, int newQuantity)
        {
            return _DataAccess.AdjustInventoryLevel(productId, newQuantity);
        }

        public bool? CheckProductIdExists(string productId)
        {
            return _DataAccess.CheckProductIdExists(productId);
        }

        public bool CheckProductIsTaxable(string ProductId)
        {
            return _DataAccess.CheckProductIsTaxable(ProductId);
        }

        public bool IsProductUsedInTransaction(string ProductId)
        {
            return _DataAccess.IsProductUsedInTransaction(ProductId);
        }

        public List<Department> GetDepartments(string category)
        {
            return _DataAccess.GetDepartments(category);
        }

        public bool InsertNewDepartment(string name, string category)
        {
            return _DataAccess.InsertNewDepartment(name, category);
        }

        public bool EditDepartment(string name, Guid departmentId)
        {
            return _DataAccess.EditDepartment(name, departmentId);
        }

        public bool DeleteDepartment(string name)
        {
            return _DataAccess.DeleteDepartment(name);
        }

        public List<Category> GetCategories()
        {
            return _DataAccess.GetCategories();
        }

        /// <summary>
        /// A null list from the data layer gives null, an empty list gives false, and the first
        /// category whose Name matches gives true.
        /// </summary>
        public bool? CheckCategoryExists(string department, string name)
        {
            List<Category> categories = _DataAccess.GetCategories();
            if (categories != null)
            {
                foreach (Category category in categories)
                {
                    // String == is an ordinal, case-sensitive comparison, so "Tools" does not
                    // match "tools".
                    if (category.Name == name)
                        return true;
                }
                return false;
            }
            else
                return null;
        }

        public bool InsertNewCategory(string name)
        {
            return _DataAccess.InsertNewCategory(name);
        }

        public bool EditCategory(string name, Guid categoryId)
        {
            return _DataAccess.EditCategory(name, categoryId);
        }

        public bool DeleteCategory(string name)
        {
            return _DataAccess.DeleteCategory(name);
        }
    }
}
