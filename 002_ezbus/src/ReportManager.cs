/*
 * Business-layer facade for reports, passing each call unchanged to a DataAccess instance. It
 * covers the report types, the reports listed under a type, and, for a report, its command, title
 * and data. The data layer does all the work, so results such as null or empty come straight from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORVORIX.Common;
using static TORVORIX.Common.DataObjects;

namespace TORVORIX.Business
{
    public class ReportManager
    {
        Data.DataAccess _DataAccess = new Data.DataAccess();

        public ReportManager()
        { 
        }

        public List<String> GetReportTypes()
        {
            return _DataAccess.GetReportTypes();
        }

        public List<String> GetReportList(String reportType)
        {
            return _DataAccess.GetReportList(reportType);
        }

        public String GetReportCommand(String reportDescription)
        {
            return _DataAccess.GetReportCommand(reportDescription);
        }

        public DataSet GetReportData(String reportName)
        {
            return _DataAccess.GetReportData(reportName);
        }

        /// <summary>
        /// The parameter list goes to the data layer as given; the other overload takes the report
        /// name alone.
        /// </summary>
        public DataSet GetReportData(String reportName, List<Parameter> parms)
        {
            return _DataAccess.GetReportData(reportName, parms);
        }

        public String GetReportTitle(String reportName)
        {
            return _DataAccess.GetReportTitle(reportName);
        }
    }
}
