/*
 * Typed form of a title diagnosis reply: a total score, flags for banned words and length, and
 * several word lists, each wrapped in an object whose array sits under _string. Those arrays fill
 * only because Diagnosistitle renames the reply's string keys before deserializing; passing the
 * raw reply to JsonConvert elsewhere leaves every _string null.
 */
namespace Ms.AliFangYi.Sdk
{
    public class DiagnosistitleResponse : ErrorBase
    {
        /// <summary>
        /// Null when the service answered with error_response only.
        /// </summary>
        public Alibaba_Seaking_Diagnosistitle_Response alibaba_seaking_diagnosistitle_response { get; set; }


        /// <summary>
        /// 响应结果
        /// </summary>
        public class Alibaba_Seaking_Diagnosistitle_Response
        {
            /// <summary>
            /// 全大写单词列表
            /// </summary>
            public All_Uppercase_Words all_uppercase_words { get; set; }

            /// <summary>
            /// 是否包含禁用词
            /// </summary>
            public bool contain_core_classes { get; set; }

            /// <summary>
            /// 禁用词列表
            /// </summary>
            public Disable_Word_List disable_word_list { get; set; }

            /// <summary>
            /// 重复单词列表
            /// </summary>
            public Duplicate_Word_List duplicate_word_list { get; set; }

            /// <summary>
            /// 语言质量分数
            /// </summary>
            public string language_quality_score { get; set; }

            /// <summary>
            /// 首字相羹的单词列表
            /// </summary>
            public No_First_Uppercase_Word_List no_first_uppercase_word_list { get; set; }

            /// <summary>
            /// 是否超出的最大限制length
            /// </summary>
            public bool over_length_limit { get; set; }

            /// <summary>
            /// 标题总得分
            /// </summary>
            public int total_score { get; set; }

            /// <summary>
            /// 拼写错误单词列表
            /// </summary>
            public Spell_Error_Word_List spell_error_word_list { get; set; }
        }

        /// <summary>
        /// 全大写单词列表
        /// </summary>
        public class All_Uppercase_Words
        {

            /// <summary>
            /// Stays null, not an empty array, when the reply has no entries for this list, so
            /// readers need a null check.
            /// </summary>
            public string[] _string { get; set; }
        }

        /// <summary>
        /// 禁用词列表
        /// </summary>
        public class Disable_Word_List
        {

            /// <summary>
            /// Filled from the renamed key; the contain_core_classes flag on the parent is a
            /// separate field and is not computed from this array.
            /// </summary>
            public string[] _string { get; set; }
        }


        /// <summary>
        /// 重复单词列表
        /// </summary>
        public class Duplicate_Word_List
        {

            public string[] _string { get; set; }
        }

        /// <summary>
        /// 首字相羹的单词列表
        /// </summary>
        public class No_First_Uppercase_Word_List
        {

            public string[] _string { get; set; }
        }

        /// <summary>
        /// 拼写错误单词列表
        /// </summary>
        public class Spell_Error_Word_List
        {

            /// <summary>
            /// Same binding rule as the other lists.
            /// </summary>
            public string[] _string { get; set; }
        }
    }

}
