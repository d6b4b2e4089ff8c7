using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.BasicLibrary
{
    /// <summary>
    /// 阿里翻译API授权名称
    /// </summary>
    public enum APiNameEnum
    {
        /// <summary>
        /// 划词翻译
        /// </summary>
        [Display(Name = "alibaba.seaking.translate")]
        MT定制接口,
        /// <summary>
        /// 图片翻译,
        /// </summary>
        [Display(Name = "alibaba.seaking.imagetranslate.submit")]
        图片机器翻译,
        /// <summary>
        /// 标题智能优化
        /// </summary>
        [Display(Name = "alibaba.seaking.aititlegenerate")]
        标题智能优化,
        /// <summary>
        /// 标题诊断
        /// </summary>
        [Display(Name = "alibaba.seaking.diagnosistitle")]
        标题诊断,
        /// <summary>
        /// 图片识别
        /// </summary>
        [Display(Name = "alibaba.seaking.imagerecognize")]
        图片语种识别,

        /// <summary>
        /// The names the product layers record the translate and title-diagnosis calls under.
        /// </summary>
        Translation = MT定制接口,
        TitleDiagnosis = 标题诊断,
    }
}
