/*
 * Holds order query filters whose four time bounds are normalised as they are assigned: each
 * setter parses the given text as a date and stores it as yyyy-MM-ddTHH:mm:ss plus an offset,
 * while the other fields are kept as given.
 */
using System;

namespace Ms.Lazada
{
    public class OrderRequesttModel : BaseModel
    {
        private string  Created_before;
        public string created_before {
            get { return Created_before; }

            // Null input is ignored and keeps the old value, and text that Convert.ToDateTime
            // cannot parse throws FormatException; a time given without an offset gets the
            // machine's local offset, such as +08:00.
            set { if (value != null) Created_before = System.Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:sszzz");}
        }
        /// <summary>
        /// Created_after, Update_before and Update_after are private auto-properties that act as
        /// backing stores, while Created_before is a plain field; all four behave the same way.
        /// </summary>
        private string Created_after { get; set; }
        public string created_after
        {
            get { return Created_after; }

            set { if (value != null) Created_after = System.Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:sszzz"); }
        }
        public string status { get; set; }

        private string Update_before { get; set; }
        public string update_before
        {
            get { return Update_before; }

            set { if (value != null) Update_before = System.Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:sszzz"); }
        }
        public string sort_direction { get; set; }

        public string offset { get; set; }

        public string limit { get; set; }

        public string app_key { get; set; }

        private string Update_after { get; set; }
        public string update_after
        {
            get { return Update_after; }

            set { if (value != null) Update_after = System.Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:sszzz"); }
        }
        public string sort_by { get; set; }

       
    }
}
