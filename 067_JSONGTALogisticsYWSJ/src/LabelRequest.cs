using System.Collections;

namespace JSON.GTA.Logistics.YWSJ
{
    // The parameters of the "getnewlabel" service method, serialized as its paramsJson: the label
    // settings GetJsonStr fills in and the orders it adds to listorder.

    /// <summary>The label settings and the orders whose labels are asked for.</summary>
    internal class _label
    {
        public _label(_content configInfo, ArrayList listorder)
        {
            this.configInfo = configInfo;
            this.listorder = listorder;
        }

        public _content configInfo;

        public ArrayList listorder;
    }

    /// <summary>File type, paper type, content type and the extra printed items.</summary>
    internal class _content
    {
        public _content(string lable_file_type, string lable_paper_type, string lable_content_type, _contentsn additional_info)
        {
            this.lable_file_type = lable_file_type;
            this.lable_paper_type = lable_paper_type;
            this.lable_content_type = lable_content_type;
            this.additional_info = additional_info;
        }

        public string lable_file_type;

        public string lable_paper_type;

        public string lable_content_type;

        public _contentsn additional_info;
    }

    /// <summary>Y/N switches for the extra items printed on the label.</summary>
    internal class _contentsn
    {
        public _contentsn(string lable_print_invoiceinfo, string lable_print_buyerid, string lable_print_datetime, string customsdeclaration_print_actualweight)
        {
            this.lable_print_invoiceinfo = lable_print_invoiceinfo;
            this.lable_print_buyerid = lable_print_buyerid;
            this.lable_print_datetime = lable_print_datetime;
            this.customsdeclaration_print_actualweight = customsdeclaration_print_actualweight;
        }

        public string lable_print_invoiceinfo;

        public string lable_print_buyerid;

        public string lable_print_datetime;

        public string customsdeclaration_print_actualweight;
    }

    /// <summary>One order, by its reference number.</summary>
    internal class _listorder
    {
        public _listorder(string reference_no)
        {
            this.reference_no = reference_no;
        }

        public string reference_no;
    }
}
