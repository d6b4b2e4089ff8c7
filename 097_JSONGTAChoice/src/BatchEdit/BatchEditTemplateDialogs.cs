using System;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.BatchEdit
{
    /// <summary>
    /// Asks the name a batch-edit template is saved under; TempName holds it after OK. A name the
    /// platform's templates already use is refused.
    /// </summary>
    internal class AddBatchEditTemp : InputWindowBase
    {
        private readonly TextBox _name;
        private readonly ShopType _shopType;

        public AddBatchEditTemp(ShopType shopType)
            : base("保存模板")
        {
            _shopType = shopType;
            _name = AddTextBox("模板名称", null, false);
            AddButtons();
        }

        public string TempName { get; private set; }

        protected override bool Accept()
        {
            string name = _name.Text.Trim();
            if (name.Length == 0)
            {
                MessageBoxHelper.ShowMessage("请输入模板名称");
                return false;
            }
            if (ApiClient.GetBatchEditTempClient().ExistNameByShopType(name, _shopType))
            {
                MessageBoxHelper.ShowMessage("模板名称已存在");
                return false;
            }
            TempName = name;
            return true;
        }
    }

    /// <summary>
    /// Sharing templates by a password (making one for the chosen templates, or importing those a
    /// password names): no file shows the account server's request for it.
    /// </summary>
    internal class ModifyTemplatePassWord : InputWindowBase
    {
        public ModifyTemplatePassWord(bool isGenerate, int[] ids)
            : base(isGenerate ? "生成分享密码" : "分享密码导入")
        {
            throw new NotSupportedException("Sharing batch-edit templates by password: no file shows the account server's request for it.");
        }

        protected override bool Accept()
        {
            return false;
        }
    }
}
