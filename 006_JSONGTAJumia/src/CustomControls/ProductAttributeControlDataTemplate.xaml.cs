/*
 * Handles the template's edit link for a textarea attribute: it opens a rich-text dialog titled
 * with the attribute name and stores the edited HTML only when the dialog is confirmed.
 */
using System.Windows;
using System.Windows.Documents;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.Views;

namespace JSON.GTA.Jumia.CustomControls
{
	public partial class ProductAttributeControlDataTemplate : ResourceDictionary
	{
		/// <summary>
		/// 编辑产品属性描述
		/// </summary>
		public void EditDesc_Click(object sender, RoutedEventArgs e)
		{
			var link = (Hyperlink)sender;
			if(link.Tag is ProductAttrNameForTextarea)
			{
				var attr = link.Tag as ProductAttrNameForTextarea;
				var window = new EditRichText("编辑" + attr.Name, attr.Value);
				if(window.ShowDialog() == true)
				{
					attr.Value = window.HtmlContext;
				}
			}
		}
	}
}
