/*
 * Context-menu commands that edit the TextBox a menu was opened on. Each handler expects its
 * parameter to be the clicked MenuItem and walks from the MenuItem to its ContextMenu, then to the
 * menu's PlacementTarget, to reach the TextBox. The CanExecute handlers decide when items are
 * enabled: most need non-blank text, cut and copy also need a selection, and paste needs non-blank
 * clipboard text. Every handler swallows exceptions, so a wrong parameter or a failing clipboard
 * call makes the item do nothing or show as disabled instead of crashing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Commands
{
    /// <summary>
    /// 文本框右键菜单操作命令
    /// </summary>
    public static class TxtOperationCommands
    {
        /// <summary>
        /// 全选
        /// </summary>
        public readonly static RelayCommand SelAll = new RelayCommand(SelAll_Executed, Empty_CanExecute);

        /// <summary>
        /// 清空
        /// </summary>
        public readonly static RelayCommand Empty = new RelayCommand(empty_Executed, Empty_CanExecute);

        /// <summary>
        /// 剪切
        /// </summary>
        public readonly static RelayCommand Shear = new RelayCommand(Shear_Executed, Shear_CanExecute);

        /// <summary>
        /// 复制
        /// </summary>
        public readonly static RelayCommand Copy = new RelayCommand(Copy_Executed, Shear_CanExecute);

        /// <summary>
        /// 粘贴
        /// </summary>
        public readonly static RelayCommand Paste = new RelayCommand(Paste_Executed, Paste_CanExecute);

        /// <summary>
        /// 小写转大写
        /// </summary>
        public readonly static RelayCommand ToUpper = new RelayCommand(ToUpper_Executed, Empty_CanExecute);

        /// <summary>
        /// 大写转小写
        /// </summary>
        public readonly static RelayCommand ToLower = new RelayCommand(ToLower_Executed, Empty_CanExecute);

        /// <summary>
        /// 首字母大写
        /// </summary>
        public readonly static RelayCommand FirstLetterToUpper = new RelayCommand(FirstLetterToUpper_Executed, Empty_CanExecute);

        /// <summary>
        /// 首写字母大写
        /// </summary>
        public readonly static RelayCommand FirstToUpper = new RelayCommand(FirstToUpper_Executed, Empty_CanExecute);

        /// <summary>
        /// 移除非法成员
        /// </summary>
        public readonly static RelayCommand RemoveInvalidChar = new RelayCommand(RemoveInvalidChar_Executed, Empty_CanExecute);

        public static void SelAll_Executed(object o)
        {
            try
            {
                (((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox).SelectAll();
            }
            catch
            { }
        }

        public static void empty_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    txt.Text = string.Empty;
                }
            }
            catch { }
        }

        /// <summary>
        /// Shared by select-all, clear, the case commands and character removal. It enables them
        /// only when the target TextBox holds at least one non-whitespace character. The
        /// null-conditional chain returns false for an unexpected parameter instead of throwing.
        /// </summary>
        private static bool Empty_CanExecute(object o)
        {
            try
            {
                var txt = (((o as MenuItem)?.Parent as ContextMenu)?.PlacementTarget as TextBox);
                if (txt != null)
                {
                    return !string.IsNullOrWhiteSpace(txt.Text);
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Cuts by copying the selection to the clipboard and then removing that range from Text.
        /// Example: in "hello world" with SelectionStart 3 and SelectionLength 4, "lo w" goes to
        /// the clipboard and the text becomes "helorld".
        /// </summary>
        public static void Shear_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    string selectedText = txt.SelectedText;
                    // Assigning Text moves the caret, so the selection start is saved here and
                    // restored afterwards, leaving the caret where the cut text was.
                    int length = txt.SelectionStart;
                    // The clipboard is written before the text changes; if SetText throws, the
                    // catch skips the removal and the text stays intact.
                    Clipboard.SetText(selectedText);
                    txt.Text = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength);
                    txt.SelectionStart = length;
                }
            }
            catch { }
        }

        /// <summary>
        /// Used by both cut and copy: needs non-blank text and a selection of at least one
        /// character.
        /// </summary>
        private static bool Shear_CanExecute(object o)
        {
            try
            {
                var txt = (((o as MenuItem)?.Parent as ContextMenu)?.PlacementTarget as TextBox);
                if (txt != null)
                {
                    var selectedCount = txt.SelectedText.Length;
                    return !string.IsNullOrWhiteSpace(txt.Text) && selectedCount > 0;
                }
            }
            catch { }
            return false;
        }

        public static void Copy_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    Clipboard.SetText(txt.SelectedText);
                }
            }
            catch { }
        }

        /// <summary>
        /// Inserts clipboard text at the caret; an existing selection stays in the text and is not
        /// replaced. Example: text "abc", caret at 1 and clipboard "XY" give "aXYbc", with the
        /// caret moved to 3, right after the pasted text.
        /// </summary>
        public static void Paste_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    // 保存文本框光标位置
                    var length = txt.SelectionStart;
                    txt.Text = txt.Text.Insert(txt.SelectionStart, Clipboard.GetText());
                    txt.SelectionStart = (length + Clipboard.GetText().Length);
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks only at the clipboard, not at the TextBox, so paste is enabled whenever the
        /// clipboard holds non-blank text; a clipboard error counts as disabled.
        /// </summary>
        private static bool Paste_CanExecute(object o)
        {
            try
            {
                return !string.IsNullOrWhiteSpace(Clipboard.GetText());
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Replaces the whole text with its upper-case form using the current culture; unlike cut
        /// and paste, no caret position is saved.
        /// </summary>
        public static void ToUpper_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    txt.Text = txt.Text.ToUpper();
                }
            }
            catch
            { }
        }

        public static void ToLower_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    txt.Text = txt.Text.ToLower();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Capitalizes the first character and every character that follows a run of spaces. Only
        /// the space character separates words; tabs and line breaks do not. Example: "foo  bar", a
        /// line break and "baz" become "Foo  Bar", a line break and "baz".
        /// </summary>
        public static void FirstLetterToUpper_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    string text = txt.Text;
                    string firstLetter = string.Empty;
                    // isFirst is true at the start and after each space, so the next non-space
                    // character is upper-cased and appended once, and continue skips the plain
                    // append below.
                    bool isFirst = true;
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] == ' ')
                        {
                            isFirst = true;
                        }
                        else if (isFirst)
                        {
                            isFirst = false;
                            firstLetter += text[i].ToString().ToUpper();
                            continue;
                        }
                        firstLetter += text[i].ToString();
                    }
                    txt.Text = firstLetter;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Upper-cases the first non-whitespace character and drops any leading whitespace from the
        /// result. Example: "  hello World" becomes "Hello World". On blank text Substring throws
        /// and the catch leaves the text unchanged.
        /// </summary>
        public static void FirstToUpper_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    var text = txt.Text;
                    txt.Text = text.TrimStart().Substring(0, 1).ToUpper() + text.TrimStart().Remove(0, 1);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Removes Chinese ideographs and every other character outside 0x00-0xFF while keeping
        /// image URLs. Each img src value is swapped for a numbered ASCII placeholder, ideographs
        /// are deleted, common full-width punctuation is mapped to ASCII, remaining non-Latin-1
        /// characters are deleted, and the placeholders are swapped back.
        /// </summary>
        public static void RemoveInvalidChar_Executed(object o)
        {
            try
            {
                var txt = ((o as MenuItem).Parent as ContextMenu).PlacementTarget as TextBox;
                if (txt != null)
                {
                    var oldStr = txt.Text;

                    // Group 1 captures the opening quote and the backreference ends the value at
                    // the same quote kind, so group 2 is the src value whether single or double
                    // quotes are used. Singleline lets a tag span lines.
                    var imgTagRegex = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                    var cjkRegex = new Regex(@"[\u4e00-\u9fa5]+", RegexOptions.Multiline | RegexOptions.Singleline);

                    var imgTags = imgTagRegex.Matches(oldStr);
                    int i = 0;
                    var oldWords = new List<string>();
                    foreach (Match word in imgTags)
                    {
                        // Blank and repeated src values are skipped, so each distinct URL gets one
                        // index. Replace changes every occurrence of the URL in the text, not only
                        // the one inside the tag.
                        if (!string.IsNullOrWhiteSpace(word.Groups[2].Value) && !oldWords.Contains(word.Groups[2].Value))
                        {
                            // Example: the first distinct URL becomes "[@#$%]0]" and the second
                            // becomes "[@#$%]1]". All of these characters survive the removal
                            // steps below.
                            oldStr = oldStr.Replace(word.Groups[2].Value, "[@#$%]" + i + "]");
                            oldWords.Add(word.Groups[2].Value);
                            i++;
                        }
                    }
                    oldStr = cjkRegex.Replace(oldStr, "");
                    // Every stored URL leaves a placeholder behind, so the text can only be blank
                    // here when no URL was found, and skipping the restore then loses nothing.
                    if (!string.IsNullOrWhiteSpace(oldStr))
                    {
                        oldStr = oldStr.Replace("…", "...");
                        oldStr = oldStr.Replace("，", ",");
                        oldStr = oldStr.Replace("。", ".");
                        oldStr = oldStr.Replace("、", ".");
                        oldStr = oldStr.Replace("’", "'");
                        oldStr = oldStr.Replace("–", "-");
                        oldStr = oldStr.Replace("：", ":");
                        // This maps the ideographic space to an ASCII space. It has to happen
                        // before nonLatin1Regex, which would otherwise delete it.
                        oldStr = oldStr.Replace("　", " ");
                        var nonLatin1Regex = new Regex(@"[^\x00-\xff]");
                        oldStr = nonLatin1Regex.Replace(oldStr, "");
                        i = 0;
                        // The index restarts at 0 and follows oldWords order, matching the numbers
                        // given out in the replace loop above.
                        foreach (var item in oldWords)
                        {
                            // The closing bracket makes sure placeholder 1 does not match the
                            // first part of placeholder 10. Without it, "[@#$%]10]" would be
                            // restored as item 1 followed by "0]".
                            var placeholderRegex = new Regex(@"\[@#\$%\]" + i + @"\]");
                            oldStr = placeholderRegex.Replace(oldStr, item);
                            i++;
                        }
                    }
                    txt.Text = oldStr;
                }
            }
            catch
            { }
        }
    }
}
