/*
 * Builds request templates for a remote signed API: each static property returns a new AliConfig
 * that pairs an API method name with a parameter dictionary whose values all start as empty
 * strings. Callers fill the values they need and pass the object to ToolBase.GetRequestData. That
 * call drops every null, empty or whitespace value through RemoveNullValue, then adds the common
 * fields, signs the result and posts it. Keys that are left blank are therefore never sent.
 */
using System.Collections.Generic;

namespace Ms.AliFangYi.Sdk.Config
{
    /// <summary>
    /// Plain carrier for one call. ApiMethod becomes the "method" form field and para supplies the
    /// call-specific fields.
    /// </summary>
    public class AliConfig
    {
        /// <summary>
        /// GetParan adds this value under the key "method" after copying para. A para entry that
        /// also uses the key "method" would make Dictionary.Add throw ArgumentException.
        /// </summary>
        public string ApiMethod { get; set; }
        /// <summary>
        /// Each value is turned into wire text with ToString, both for the signature and for URL
        /// encoding. A list value such as title_rewrite_detail_list must be stored as ready-made
        /// text, for example a JSON string, because a generic List's ToString returns its type
        /// name.
        /// </summary>
        public Dictionary<string, object> para { get; set; }

        #region abus

        /// <summary>
        /// 获取ServicePack
        /// </summary>
        public static AliConfig Servicepack
        {
            get
            {
                // Every read of the property builds a fresh object and dictionary. Filling para
                // for one call therefore does not change what the next read returns.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.servicepack"
                    ,
                    para = new Dictionary<string, object>() {
                        { "identify_type","" },//标识类型                        
                        { "identifier", "" }//阿里妈妈账户名
                    }
                };
            }
        }

        /// <summary>
        /// 提交标题改写的任务
        /// </summary>
        public static AliConfig TitleRewriteSubmit
        {
            get
            {
                // The submit template has no task_id. Like the other task templates, it carries
                // token and token_from, and these are dropped if left blank.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.titlerewrite.submit"
                    ,
                    para = new Dictionary<string, object>() {
                        //标题改写任务明细列表，最大100。一个item包含：1.target_identify；2.target_identify_type;3.title_seed_id（产品id）；4.max_title_length（标题最大长度）；5.use_kw（是否采用SEO推荐的词汇进行标题生成，true/false）；6.uds_product_data必须;7.keyword_source
                        { "title_rewrite_detail_list", ""  },
                        { "token_from", ""  },
                        { "token",""  }
                    }
                };
            }
        }

        /// <summary>
        /// 获取标题改写任务结果
        /// </summary>
        public static AliConfig TitlerewriteResult
        {
            get
            {
                // This result template holds the two token fields from the submit call plus
                // task_id. If task_id stays empty it is stripped before signing, so the request
                // goes out without it.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.titlerewrite.result"
                    ,
                    para = new Dictionary<string, object>() {
                        { "token_from", "" }  ,
                        { "task_id", "" }  ,
                        { "token", "" }
                    }
                };
            }
        }

        /// <summary>
        /// 提交图片翻译任务
        /// </summary>
        public static AliConfig ImagetranslateSubmit
        {
            get
            {
                // Same shape as TitleRewriteSubmit, but the list field is
                // image_translate_detail_list. The same rule applies: it must hold text whose
                // ToString is the wire value.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.imagetranslate.submit"
                    ,
                    para = new Dictionary<string, object>() {
                        { "token_from", "" }  ,
                        { "image_translate_detail_list", "" }  ,
                        { "token", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 获取图片翻译结果
        /// </summary>
        public static AliConfig ImagetranslateResult
        {
            get
            {
                // Mirrors TitlerewriteResult key for key. Only the method name differs.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.imagetranslate.result"
                    ,
                    para = new Dictionary<string, object>() {
                        { "token_from", ""  }  ,
                        { "task_id", "" }  ,
                        { "token", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 任务上报
        /// </summary>
        public static AliConfig TaskReport
        {
            get
            {
                // Four blank keys. task_type and report_detail sit beside the usual token pair.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.task.report"
                    ,
                    para = new Dictionary<string, object>() {
                        { "report_detail", ""  }  ,
                        { "task_type", ""  }  ,
                        { "token", ""  }  ,
                        { "token_from",""  }
                    }
                };
            }
        }

        /// <summary>
        /// 实时翻译
        /// </summary>
        public static AliConfig Translate
        {
            get
            {
                // Eight keys, of which extra and source_format are commonly left blank. Blank ones
                // are omitted from the posted form rather than sent empty.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.translate"
                    ,
                    para = new Dictionary<string, object>() {
                        { "identifier", ""  }  ,
                        { "target_lang" , ""  }  ,
                        { "source_lang" , ""  }  ,
                        { "source_text", ""  }  ,
                        { "source_format", ""  }  ,
                        { "identifier_type", ""  }  ,
                        { "field_type", ""  }  ,
                        { "extra", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 设备授权
        /// </summary>
        public static AliConfig AuthMachineapi
        {
            get
            {
                // This template spells the keys identify_type and sub_identify_type, while
                // Translate and Feedback use identifier_type and sub_identifier_type. Keys must be
                // copied exactly as each template writes them, since they are sent verbatim.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.authmachineapi"
                    ,
                    para = new Dictionary<string, object>() {
                        { "identify_type", ""  }  ,
                        { "identifier", ""  }  ,
                        { "sub_identify_type", ""  }  ,
                        { "sub_identifier", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 图片翻译
        /// </summary>
        public static AliConfig Imagetranslate
        {
            get
            {
                // Shares identifier, identifier_type, the two language keys and extra with
                // Translate. An image url takes the place of the source text fields.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.imagetranslate"
                    ,
                    para = new Dictionary<string, object>() {
                        { "identifier", ""  }  ,
                        { "target_lang" , ""  }  ,
                        { "source_lang" , ""  }  ,
                        { "identifier_type", ""  }  ,
                        { "url", ""  }  ,
                        { "extra", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 生成产品标题
        /// </summary>
        public static AliConfig AiTitleGenerate
        {
            get
            {
                // Shares most keys with Diagnosistitle. This template also has attributes.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.aititlegenerate"
                    ,
                    para = new Dictionary<string, object>() {
                        { "identifier", ""  }  ,
                        { "identifier_type", ""  }  ,
                        { "language", ""  }  ,
                        { "attributes", ""  }  ,
                        { "title", ""  }  ,
                        { "platform" ,""  }  ,
                        { "category_id",""  }  ,
                        { "extra", ""  } 
                    }
                };
            }
        }

        /// <summary>
        /// 诊断产品标题
        /// </summary>
        public static AliConfig Diagnosistitle
        {
            get
            {
                // Same keys as AiTitleGenerate minus attributes, listed here in a different order.
                // Order does not matter because GetParan sorts keys before signing and posting.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.diagnosistitle"
                    ,
                    para = new Dictionary<string, object>() {
                        { "category_id", ""  }  ,
                        { "extra", ""  }  ,
                        { "identifier", ""  }  ,
                        { "identifier_type", ""  }  ,
                        { "language", ""  }  ,
                        { "platform", ""  }  ,
                        { "title", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 图片识别
        /// </summary>
        public static AliConfig Imagerecognize
        {
            get
            {
                // The smallest identifier-based template: identifier, its type, url and extra.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.imagerecognize"
                    ,
                    para = new Dictionary<string, object>() {
                        { "identifier", ""  }  ,
                        { "identifier_type", ""  }  ,
                        { "url", ""  }  ,
                        { "extra", ""  }
                    }
                };
            }
        }

        /// <summary>
        /// 反馈数据
        /// </summary>
        public static AliConfig Feedback
        {
            get
            {
                // Combines the identifier pair with the sub_identifier pair, here spelled
                // sub_identifier_type, plus invoke_api_name, platform and product_id.
                return new AliConfig()
                {
                    ApiMethod = "alibaba.seaking.feedback"
                    ,
                    para = new Dictionary<string, object>() {
                        { "invoke_api_name", ""  }  ,
                        { "platform", ""  }  ,
                        { "product_id", ""  }  ,
                        { "sub_identifier", ""  }  ,
                        { "sub_identifier_type", ""  }  ,
                        { "identifier", ""  }  ,
                        { "identifier_type", ""  }
                    }
                };
            } 
        }


        #endregion
    }
}
