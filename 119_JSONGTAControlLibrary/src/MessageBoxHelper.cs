using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>Asks the user to confirm a message (MessageBoxHelper.Confirm).</summary>
    public delegate bool ConfirmDelegate(string message, Window owner);

    /// <summary>
    /// The program's message and confirmation dialogs. Each shows a modal window over the active
    /// window and answers with the button the user pressed.
    /// </summary>
    public static class MessageBoxHelper
    {
        internal const string DefaultTitle = "提示";
        internal const string Ok = "确定", Cancel = "取消", Yes = "是", No = "否";

        public static void ShowMessage(string message)
        {
            ShowMessage(DefaultTitle, message);
        }

        public static void ShowMessage(Exception ex)
        {
            ShowMessage(DefaultTitle, ex.Message);
        }

        /// <param name="isDialog">false shows the message without waiting for it to close.</param>
        public static void ShowMessage(string title, string message, bool isDialog = true)
        {
            if (isDialog)
                ShowDialogWindow(title, message, new[] { Ok }, Ok, Ok);
            else
                Run(() => { MessageWindow.Create(title, message, null, new[] { Ok }, Ok, Ok, null, null).Show(); return null; });
        }

        public static void ShowErrorMessage(string message)
        {
            ShowMessage("错误", message);
        }

        public static void ShowDialogMessage(string message, Window owner = null)
        {
            ShowDialogMessage(DefaultTitle, message, owner);
        }

        public static void ShowDialogMessage(string title, string message, Window owner = null)
        {
            ShowDialogWindow(title, message, null, new[] { Ok }, Ok, Ok, owner);
        }

        public static bool Confirm(string message, Window owner = null)
        {
            return Confirm(DefaultTitle, message, owner);
        }

        public static bool Confirm(string title, string message, Window owner = null)
        {
            return ShowDialogWindow(title, message, null, new[] { Ok, Cancel }, Ok, Cancel, owner) == Ok;
        }

        public static bool ConfirmYesNo(string message, Window owner = null)
        {
            return ConfirmYesNo(DefaultTitle, message, owner);
        }

        public static bool ConfirmYesNo(string title, string message, Window owner = null)
        {
            return ShowDialogWindow(title, message, null, new[] { Yes, No }, Yes, No, owner) == Yes;
        }

        /// <summary>Yes is true, no is false, cancel (or closing the window) is null.</summary>
        public static bool? ConfirmYesNoCancel(string message, Window owner = null)
        {
            return ConfirmYesNoCancel(DefaultTitle, message, owner);
        }

        public static bool? ConfirmYesNoCancel(string title, string message, Window owner = null)
        {
            var answer = ShowDialogWindow(title, message, null, new[] { Yes, No, Cancel }, Yes, Cancel, owner);
            return answer == Yes ? true : answer == No ? (bool?)false : null;
        }

        /// <summary>Returns the label of the button pressed; closing the window answers <paramref name="cancelButton"/>.</summary>
        public static string ShowDialogWindow(string title, string message, string[] buttons, string defaultButton, string cancelButton)
        {
            return ShowDialogWindow(title, message, null, buttons, defaultButton, cancelButton);
        }

        /// <summary>As above, with a "don't remind again" box: once ticked, later calls with the same
        /// <paramref name="settingKey"/> answer <paramref name="defaultButton"/> without showing.</summary>
        public static string ShowDialogWindow(string title, string message, string settingKey, string[] buttons, string defaultButton, string cancelButton, Window owner = null)
        {
            return Run(() => MessageWindow.Create(title, message, null, buttons, defaultButton, cancelButton, settingKey, owner).Answer());
        }

        /// <summary>Shows a message with a read-only detail text and a button that copies it.</summary>
        public static void ShowDialogWindow(string title, string message, string detail, string copyButton)
        {
            Run(() => MessageWindow.Create(title, message, detail, new[] { copyButton, Ok }, Ok, Ok, null, null).Answer());
        }

        /// <summary>A notice with only a close button.</summary>
        public static void ShowDialogWindowForClose(string title, string message, Window owner)
        {
            Run(() => MessageWindow.Create(title, message, null, new[] { "关闭" }, "关闭", "关闭", null, owner).Answer());
        }

        public static bool ShowSaveFileDialog(string title, string filter, out string fileName, string defaultName = null)
        {
            var dialog = new SaveFileDialog { Title = title, Filter = filter, FileName = defaultName ?? string.Empty };
            var ok = dialog.ShowDialog(BaseWindow.ActiveWindow()) == true;
            fileName = ok ? dialog.FileName : null;
            return ok;
        }

        static string Run(Func<string> show)
        {
            var app = Application.Current;
            if (app == null || app.Dispatcher.CheckAccess())
                return show();
            return app.Dispatcher.Invoke(show);
        }
    }
}
