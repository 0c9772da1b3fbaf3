/*
 * Business-layer facade for vendors, passing each lookup, list, insert, edit and delete unchanged
 * to a DataAccess instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public class VendorManager
    {
        Data.DataAccess _dataAccess = new Data.DataAccess();

        public VendorManager()
        { }

        public Vendor GetVendor(string vendorId)
        {
            return _dataAccess.GetVendor(vendorId);
        }

        public Guid GetVendorId(string vendorName)
        {
            return _dataAccess.GetVendorId(vendorName);
        }

        public List<Vendor> GetVendorList()
        {
            return _dataAccess.GetVendorList();
        }

        /// <summary>
        /// Whatever AsDataset holds, the data layer is called with true. The parameter mainly picks
        /// this DataSet overload over the one that returns a List.
        /// </summary>
        public DataSet GetVendorList(bool AsDataset)
        {
            return _dataAccess.GetVendorList(true);
        }

        public bool InsertNewVendor(Vendor vendor)
        {
            return _dataAccess.InsertNewVendor(vendor);
        }

        public bool EditVendor(Vendor vendor)
        {
            return _dataAccess.EditVendor(vendor);
        }

        public bool DeleteVendor(string vendorId)
        {
            return _dataAccess.DeleteVendor(vendorId);
        }
    }
}
