using System;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// One way of editing a field in a batch edit (add text, replace, add a number, ...). A model offers
    /// several; the window edits the selected one's argument, and each queued edit runs
    /// <see cref="Process"/> on every selected product's field.
    /// </summary>
    public interface IProcessor
    {
        /// <summary>The name shown in the list of edits.</summary>
        string Title { get; }

        /// <summary>The key of the data template that edits the argument.</summary>
        string DataTemplateKey { get; }

        /// <summary>Applies the edit to a field's value with the given argument and returns the new value.</summary>
        dynamic Process(object value, object argument);

        object GetArgument();

        void SetArgument(object argument);

        /// <summary>Puts a fresh default argument in place, so a queued edit keeps the one it took.</summary>
        void ResetArgument();

        /// <summary>The argument as shown in the queue of edits.</summary>
        string GetDisplayArgumnet();

        /// <summary>The argument's type; its full name is saved with a template to restore the argument.</summary>
        Type GetTypes();

        bool HasError { get; }

        string Error { get; }
    }
}
