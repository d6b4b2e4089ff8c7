/*
 * Lets callers that hold only the IMessage contract show notices, errors and confirmations. It
 * keeps no state and adds no checks of its own. Every return value is exactly what the helper
 * gives back, including the three-way bool? answer and the chosen button text.
 */
using System;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.UserInterface
{
    /// <summary>
    /// The message dialogs library code reaches through UserInterfaceFactory.Message; each call
    /// hands on to <see cref="MessageBoxHelper"/>.
    /// </summary>
    public class Message : IMessage
    {
        public void ShowMessage(string message) => MessageBoxHelper.ShowMessage(message);

        public void ShowMessage(Exception ex) => MessageBoxHelper.ShowMessage(ex);

        public void ShowMessage(string title, string message) => MessageBoxHelper.ShowMessage(title, message);

        public void ShowErrorMessage(string message) => MessageBoxHelper.ShowErrorMessage(message);

        public void ShowDialogMessage(string message) => MessageBoxHelper.ShowDialogMessage(message);

        public void ShowDialogMessage(string title, string message) => MessageBoxHelper.ShowDialogMessage(title, message);

        public bool Confirm(string message) => MessageBoxHelper.Confirm(message);

        public bool Confirm(string title, string message) => MessageBoxHelper.Confirm(title, message);

        public bool ConfirmYesNo(string title, string message) => MessageBoxHelper.ConfirmYesNo(title, message);

        public bool ConfirmYesNo(string message) => MessageBoxHelper.ConfirmYesNo(message);

        public bool? ConfirmYesNoCancel(string title, string message) => MessageBoxHelper.ConfirmYesNoCancel(title, message);

        public bool? ConfirmYesNoCancel(string message) => MessageBoxHelper.ConfirmYesNoCancel(message);

        /// <summary>
        /// The button names and the default and cancel choices pass on unchecked. The string
        /// returned is whatever the helper reports as the chosen button.
        /// </summary>
        public string ShowDialogWindow(string title, string message, string[] buttons, string defaultButton, string cancelButton)
            => MessageBoxHelper.ShowDialogWindow(title, message, buttons, defaultButton, cancelButton);
    }
}
