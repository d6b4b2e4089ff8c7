/*
 * Builds the editor by reflection over the processor. The panel's DataContext is the processor, so
 * every binding path below (Items, Argument, Argument.Field) resolves against it. The editor
 * chosen depends first on whether the processor's runtime type has an Items property, then on
 * whether the argument type is plain or an array.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// A processor's argument editor for the windows built in code: a list to choose from where the processor offers
    /// Items, one box for a text, number, date or comma-separated list of them, else a box (or tick) for each plain
    /// writable field of the argument object; nothing without a processor.
    /// </summary>
    public static class ArgumentEditor
    {
        public static FrameworkElement Create(IProcessor processor)
        {
            var panel = new StackPanel { DataContext = processor };
            if (processor == null)
                return panel;
            var type = processor.GetTypes();
            // A processor such as ComboProcessor exposes Items, and the chosen item is bound to
            // Argument, which ComboProcessor matches back to an entry in its list.
            if (processor.GetType().GetProperty("Items") != null)
            {
                var combo = new ComboBox { Width = 260, HorizontalAlignment = HorizontalAlignment.Left };
                combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
                combo.SetBinding(Selector.SelectedItemProperty, new Binding("Argument"));
                panel.Children.Add(combo);
            }
            else if (IsPlain(type) || type.IsArray)
            {
                var argument = processor.GetArgument();
                var box = Box(type);
                // An array shows as its items joined by commas, so an int[] of 1 and 2 reads
                // "1,2"; any other value goes through Convert.ToString.
                box.Text = type.IsArray && argument != null ? string.Join(",", ((IEnumerable)argument).Cast<object>()) : Convert.ToString(argument);
                // Every change of text is parsed again and passed to SetArgument, so text that
                // does not parse sets null.
                box.TextChanged += (s, e) => processor.SetArgument(Parse(box.Text, type));
                panel.Children.Add(box);
            }
            else
            {
                // Only settable, non-indexed properties of plain types get a field; every other
                // property is left out of the editor.
                foreach (var property in type.GetProperties().Where(p => p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType)))
                {
                    panel.Children.Add(new TextBlock { Text = property.Name });
                    // PropertyChanged writes each keystroke back to the argument, and
                    // TargetNullValue shows a null value as an empty box.
                    var binding = new Binding("Argument." + property.Name) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, TargetNullValue = string.Empty };
                    Control field = property.PropertyType == typeof(bool) ? (Control)new CheckBox() : Box(property.PropertyType);
                    field.SetBinding(field is CheckBox ? ToggleButton.IsCheckedProperty : TextBox.TextProperty, binding);
                    panel.Children.Add(field);
                }
            }
            return panel;
        }

        private static TextBox Box(Type type)
        {
            // Only a string box accepts line breaks; number and date boxes stay single-line.
            return new TextBox { Width = 420, HorizontalAlignment = HorizontalAlignment.Left, AcceptsReturn = type == typeof(string) };
        }

        private static bool IsPlain(Type type)
        {
            // Unwrapping Nullable lets int? or DateTime? count as plain.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
        }

        /// <summary>The box's text as the argument's type: null where it is no such value, an array from a comma-separated list.</summary>
        private static object Parse(string text, Type type)
        {
            if (type.IsArray)
            {
                // Each piece between commas is trimmed and parsed as the element type, then copied
                // into an array of that type sized to the pieces found.
                var values = (text ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => Parse(t.Trim(), type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), values.Length);
                for (int i = 0; i < values.Length; i++)
                    array.SetValue(values[i], i);
                return array;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (string.IsNullOrWhiteSpace(text))
                return target == typeof(string) ? text : null;
            try
            {
                return target == typeof(DateTime) ? (object)DateTime.Parse(text) : Convert.ChangeType(text, target);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
