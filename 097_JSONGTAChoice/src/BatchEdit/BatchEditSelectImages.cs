using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.BatchEdit
{
    /// <summary>
    /// Picks the description pictures a remove or replace edit works on, among those found in the
    /// selected products; Datas holds the ticked ones.
    /// </summary>
    internal class BatchEditSelectImages : ChecklistWindowOf<DetailImageInfo>
    {
        public BatchEditSelectImages(IEnumerable<DetailImageInfo> images, IEnumerable<DetailImageInfo> selected, bool isReplace)
            : base(isReplace ? "选择要替换的详情图片" : "选择要删除的详情图片", images, selected?.Where(i => i != null), i => string.Format("{0}（{1}）", i.Src, i.Count))
        {
        }

        public List<DetailImageInfo> Datas { get; private set; } = new List<DetailImageInfo>();

        protected override bool Accept()
        {
            Datas = Ticked.ToList();
            return true;
        }
    }
}
