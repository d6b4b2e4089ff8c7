using System.Collections.Generic;
using MS.Shopee.Sdk2.RequestModel;
namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// Reply after initialising tier variations. Tier_variation and Model come from the
    /// RequestModel namespace, so changing those request types also changes what this reply can
    /// bind.
    /// </summary>
    public class InitVariationsResponseModel
    {
        public long item_id { get; set; }  // 已初始化的多属性商品ID。
        /// <summary>
        /// Each tier holds one option_list. A model's tier index points into these lists by
        /// position, so their order matters.
        /// </summary>
        public List<Tier_variation> tier_variation { get; set; }  // 已初始化的商品变种等级。。 <table id="table_list" class="PhyTableContent" width="100%" border="1" cellpadding="2" cellspacing="0">   <tr bgcolor="#FFFFFF">     <th align="center">参数</th>     <th align="center">描述</th>     <th align="center">类型</th>     <th align="center">注意</th>   </tr>   <tr bgcolor="#FFFFFF">     <td valign="top">variation</td>     <td valign="top">2个变体等级示例:  - 如果变体等级示例是“颜色”和“尺寸”，并且绿色和42共享9个商品型号ID，返回值如下:  "tier_variation": [     {         "name": "color",         "option_list": [{"option": "green"}]     },     {         "name": "size",         "option_list": [{"option": "42"}]     }   ] - 如果变体等级示例是“颜色”和“尺寸”，而绿色没有任何尺寸适合该组合，如果你想修改任何的商品型号和其他缺失的数据，返回值如下:  "tier_variation": [     {         "name": "color",         "option_list": [{"option": "green"} ]     },     {         "name": "size",         "option_list": [{"option": "42"}]     } ]</td>     <td align="center">Object[]</td>     <td align="center">-</td>   </tr>   <tr bgcolor="#FFFFFF">     <td valign="top">variations</td>     <td valign="top">存在可修改的<i>variation</i>。</td>     <td align="center">Object[]</td>     <td align="center">-</td>   </tr>   <tr bgcolor="#FFFFFF">     <td valign="top">name</td>     <td valign="top">商品型号的名字。　</td>     <td align="center">string</td>     <td align="center">-</td>   </tr>   <tr bgcolor="#FFFFFF">     <td valign="top">option_list</td>     <td valign="top">相关商品型号的选项列表<br> 如果商品型号就只有2级，返回两个<i>option_list</i></td>     <td align="center">Object[]</td>     <td align="center">-</td>   </tr> </table>
        public List<Model> model { get; set; }  // 已初始化的商品型号的数组列表。
    }
}
