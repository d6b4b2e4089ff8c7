/*
 * Declares four plain data holders; each constructor copies its arguments into public settable
 * properties without validation, so nulls and any int values are stored as passed and can be
 * changed afterwards.
 */
using System.Windows;

namespace JSON.GTA.Logistics.BELRIREN
{
    public class BELRIRENType
    {
        public string AccountName { get; set; }
        public string AccountPwd { get; set; }
        public bool IsOpen { get; set; }

        /// <summary>
        /// The open flag is stored alongside the account credentials exactly as given, with no
        /// check on either string.
        /// </summary>
        public BELRIRENType(string accountName, string accountPwd, bool isOpen)
        {
            this.AccountName = accountName;
            this.AccountPwd = accountPwd;
            this.IsOpen = isOpen;
        }
    }


    public class MyType
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public MyType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }

    public class SubmitParameter
    {
        public int Taxes { get; set; }
        public int Prediction { get; set; }
        public int Goodstype { get; set; }

        /// <summary>
        /// The constructor applies no range check, so zero or negative values are kept unchanged.
        /// </summary>
        public SubmitParameter(int taxes, int prediction, int goodstype)
        {
            this.Taxes = taxes;
            this.Prediction = prediction;
            this.Goodstype = goodstype;
        }
    }

    public class Channel
    {
        /// <summary>
        /// These properties are declared after the constructor, which still assigns both of them.
        /// </summary>
        public Channel(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; set; }
        public string Code { get; set; }
    }

}
