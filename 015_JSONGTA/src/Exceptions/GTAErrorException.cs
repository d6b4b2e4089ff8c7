/*
 * Holds an error code and message, and builds the display text each time Message is read. For a
 * code that parses as an integer, it asks the error-help client for a replacement message and a
 * tutorial link, and ignores any failure from that lookup. It then appends the code on a separate
 * line. The lookup runs again on every read, and a non-empty help message overwrites ErrorMessage
 * for all later reads.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Exceptions
{
    public class GTAErrorException : Exception
    {
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Null or empty inputs leave the property null. A whitespace-only code passes the first
        /// check and is stored as an empty string after trimming. A whitespace-only message fails
        /// its check and stays null.
        /// </summary>
        public GTAErrorException(string errorCode, string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorCode))
            {
                this.ErrorCode = errorCode.Trim();
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                this.ErrorMessage = errorMessage.Trim();
            }
        }

        public override string Message
        {
            get
            {
                var messages = new List<string>();
                string helpLink = null;

                int code;
                // Only a numeric code such as "1001" triggers the lookup. A code like "E12" skips
                // it, and the stored message is used as it is.
                if (!string.IsNullOrWhiteSpace(this.ErrorCode) && int.TryParse(this.ErrorCode, out code))
                {
                    try
                    {
                        var errorHelp = ApiClient.GetGTAErrorHelpClient().GetErrorHelp(code);
                        if (errorHelp != null)
                        {
                            if (!string.IsNullOrWhiteSpace(errorHelp.ErrorMessage))
                            {
                                this.ErrorMessage = errorHelp.ErrorMessage;
                            }

                            if (!string.IsNullOrWhiteSpace(errorHelp.HelpUrl))
                            {
                                // The tutorial link is added to this read's message only.
                                helpLink = " <a href=\"" + errorHelp.HelpUrl + "\">查看教程</a>";
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Concatenating null strings yields an empty string, so a null message with no
                // link still adds an empty first line.
                messages.Add(this.ErrorMessage + helpLink);

                if (!string.IsNullOrWhiteSpace(this.ErrorCode))
                {
                    messages.Add("错误代码：" + this.ErrorCode);
                }

                return string.Join(Environment.NewLine, messages);
            }
        }
    }
}
