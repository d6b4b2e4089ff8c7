/*
 * Result of AriseImage.ListGroup. The outer result wraps Info, which pairs a success flag and
 * error fields with an array of PhotoBankImageGroupList entries, each only a group id and a group
 * name.
 */
namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseListGroupResult
	{
		public Info result { get; set; }
		public class Info
		{
			public string error_message { get; set; }
			public bool success { get; set; }
			public long error_code { get; set; }
			public PhotoBankImageGroupList[] photo_bank_image_group_list { get; set; }
		}

		public class PhotoBankImageGroupList
		{
            /// <summary>
            ///分组id 
            /// </summary>
            public string group_id { get; set; }
            /// <summary>
            /// 分组名
            /// </summary>
            public string group_name { get; set; }

		}

	}
}
