/*
 * Finds and replaces text inside the new-style descriptions of each locale, reusing the argument
 * type and data template of FindAndReplaceTextProcessor. Process passes the locale pair to the
 * inherited Convert overload. The list Convert below edits each description block by type: text
 * and text-image blocks get the replacement in their content and title, and HTML blocks in their
 * normalized contents.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class FindAndReplaceHtmlProcessor : DetailMultilingual<FindAndReplaceTextProcessor.Info>

    {

        public override string Title

        {

            get { return "查找替换"; }

        }

        public override string DataTemplateKey

        {

            get { return "FindAndReplaceTextProcessor"; }

        }

        protected override FindAndReplaceTextProcessor.Info GetArgumentDefault()

        {

            return new FindAndReplaceTextProcessor.Info();

        }

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, FindAndReplaceTextProcessor.Info argument)

        {

            try

            {

                // A list that fails IsEmptyAndGreaterThanZero, a null argument or identical find
                // and replace texts leave the list exactly as given.
                if (value.IsEmptyAndGreaterThanZero() && argument != null&&argument.FindText!=argument.ReplaceText)

                {

                    foreach (var item in value)

                    {

                        // Blocks of any other type, such as image-only blocks, are left unchanged.
                        if (item is ProductDetailNewForText)

                        {

                            (item as ProductDetailNewForText).Content = JSON.GTA.Utilities.StringUtility.Replace((item as ProductDetailNewForText).Content, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);

                            (item as ProductDetailNewForText).ContentTitle = JSON.GTA.Utilities.StringUtility.Replace((item as ProductDetailNewForText).ContentTitle, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);

                        }

                        else if (item is ProductDetailNewFroTextImage)

                        {

                            (item as ProductDetailNewFroTextImage).Content = JSON.GTA.Utilities.StringUtility.Replace((item as ProductDetailNewFroTextImage).Content, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);

                            (item as ProductDetailNewFroTextImage).ContentTitle = JSON.GTA.Utilities.StringUtility.Replace((item as ProductDetailNewFroTextImage).ContentTitle, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);

                        }

                        else if (item is ProductDetailNewForHtml)

                        {

                            var html = item as ProductDetailNewForHtml;


                            // Both the HTML and the search text pass through HtmlHelper.Format so
                            // they are compared in the same form. The replacement text is not
                            // formatted, and Contents is stored in formatted form even where
                            // nothing matched.
                            string content = HtmlHelper.Format(html.Contents),

                                find = HtmlHelper.Format(argument.FindText);
                            html.Contents = JSON.GTA.Utilities.StringUtility.Replace(content, find, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);
                        }


                    }

                }

            }

            catch

            {

            }

            // The empty catch swallows any exception, so blocks edited before it keep their
            // changes and the rest stay unedited.
            return value;

        }

        protected override KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> value, FindAndReplaceTextProcessor.Info argument)

        {

            return Convert(value, argument);

        }

    }
}
