/*
 * Builds one check box per SubjectSettingType value and ticks each from the comma-joined names
 * stored under SettingKeys.SelfActionSubjectSetting. On accept it writes the ticked names back in
 * that same form. GetSubjectSettingTypes reads that form for this window and for any other caller,
 * so the save format and the parse must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Controls
{
    /// <summary>
    /// Chooses the sources a product title is built from, kept in the setting SelfActionSubjectSetting.
    /// </summary>
    public class SelfActionSubjectSetting : InputWindowBase
    {
        private readonly List<CheckBox> _boxes = new List<CheckBox>();

        public SelfActionSubjectSetting() : base("自动生成标题设置")
        {
            var saved = GetSubjectSettingTypes();
            foreach (SubjectSettingType type in Enum.GetValues(typeof(SubjectSettingType)))
            {
                // With nothing saved, every box starts ticked; otherwise only the saved types are,
                // e.g. a saved "品牌名称,类目属性" ticks two of the four boxes.
                var box = new CheckBox { Content = type.ToString(), Tag = type, IsChecked = saved == null || saved.Contains(type), Margin = new Thickness(0, 0, 0, 4) };
                _boxes.Add(box);
                Panel.Children.Add(box);
            }
            AddButtons();
        }

        /// <summary>
        /// The saved sources; null when none were saved.
        /// </summary>
        public static SubjectSettingType[] GetSubjectSettingTypes()
        {
            var value = SettingBLL.CreateInstance().GetSetting(SettingKeys.SelfActionSubjectSetting);
            if (string.IsNullOrWhiteSpace(value)) return null;
            // Enum.Parse throws on a stored name that matches no member, so renaming a member
            // breaks reading a setting saved with the old name.
            return value.Split(',').Select(v => (SubjectSettingType)Enum.Parse(typeof(SubjectSettingType), v)).ToArray();
        }

        protected override bool Accept()
        {
            // Tag holds the enum value, so ToString gives the member name that
            // GetSubjectSettingTypes parses back.
            var types = _boxes.Where(b => b.IsChecked == true).Select(b => b.Tag.ToString()).ToArray();
            if (types.Length == 0)
            {
                MessageBoxHelper.ShowMessage("请至少选择一项");
                return false;
            }
            return SettingBLL.CreateInstance().SaveSetting(SettingKeys.SelfActionSubjectSetting, string.Join(",", types));
        }
    }
}
