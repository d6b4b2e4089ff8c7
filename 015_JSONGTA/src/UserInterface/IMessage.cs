/*
 * Contract for user messages. The overloads show text, exceptions or titled messages, and Confirm
 * and ConfirmYesNo return a bool. ConfirmYesNoCancel returns bool? and so has a third, null
 * outcome. ShowDialogWindow takes button captions plus a default and a cancel caption, and returns
 * a string.
 */
namespace JSON.GTA.UserInterface
{
    public interface IMessage
    {
        void ShowMessage(string message);
        void ShowMessage(System.Exception ex);
        void ShowMessage(string title, string message);
        void ShowErrorMessage(string message);
        void ShowDialogMessage(string message);
        void ShowDialogMessage(string title, string message);

        bool Confirm(string message);
        bool Confirm(string title, string message);
        bool ConfirmYesNo(string title, string message);
        bool ConfirmYesNo(string message);
        bool? ConfirmYesNoCancel(string title, string message);
        bool? ConfirmYesNoCancel(string message);
        string ShowDialogWindow(string title, string message, string[] buttons, string defaultButton, string cancelButton);
    }
}
