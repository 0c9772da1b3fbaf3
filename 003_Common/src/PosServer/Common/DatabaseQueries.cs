namespace TORVORIX.Common
{
    /// <summary>
    /// Statements that bring a database of an earlier version up to date.
    /// </summary>
    public static class DatabaseQueries
    {
        public const string UPGRADE = "IF OBJECT_ID(N'TaxRates') IS NULL CREATE TABLE TaxRates (Id uniqueidentifier NOT NULL DEFAULT NEWID() PRIMARY KEY, Name nvarchar(100) NOT NULL, RatePerc float NULL, RateAmt money NULL)";

        public const string UPGRADE_DISCOUNT = "IF COL_LENGTH(N'dbtrans_Order', N'Discount') IS NULL ALTER TABLE dbtrans_Order ADD Discount money NOT NULL DEFAULT 0";
    }
}
