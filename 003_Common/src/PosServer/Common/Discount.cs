/*
 * Pairs a discount amount with a free-text type. Nothing here says how the amount is applied or
 * checks the type against a fixed set of values.
 */
using System;


namespace TORVORIX.Common
{
    public class Discount
    {
        private double _amount;
        private string _type = string.Empty;

        public Discount()
        { }

        public double Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
            }
        }

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
