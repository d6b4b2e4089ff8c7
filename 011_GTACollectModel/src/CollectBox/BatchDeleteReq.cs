/*
 * Lists the ids of records to delete in one request; it is null unless set.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model.CollectBox
{
    public class BatchDeleteReq
    {
        public List<int> ids { get; set; }
    }
}
