/*
 * Exercises the batch-edit processors on a local Product with a title, price and stock. Run
 * follows a queued edit's order: it checks HasError, takes the argument with GetArgument, resets
 * the editor, and then applies the taken argument to each product. Because of that reset, a
 * processor's Argument reads empty after a run. The tests cover text processors, find-and-replace
 * with its argument round-tripped through JSON, number processors with their rounding and limits,
 * and a combo processor matched against its item list.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;
using Xunit;

namespace Enterprise.Tests.BatchEditBase
{
    /// <summary>
    /// The processors as the platforms' batch edit runs them: the window edits the selected processor's
    /// argument, a queued edit takes it (GetArgument) before the editor is reset, and each selected
    /// product's field goes through IProcessor.Process.
    /// </summary>
    public class ProcessorTests
    {
        class Product
        {
            public string Subject { get; set; }
            public double Price { get; set; }
            public int Stock { get; set; }
        }

        static Product[] Products()
        {
            return new[]
            {
                new Product { Subject = "red CAR cover xl", Price = 10, Stock = 5 },
                new Product { Subject = "blue car mat", Price = 19.99, Stock = 1 },
            };
        }

        static void Run(IProcessor processor, IEnumerable<Product> products, Action<Product, IProcessor, object> apply)
        {
            // Error is passed as the message, so a failure shows the processor's own reason.
            Assert.False(processor.HasError, processor.Error);
            var argument = processor.GetArgument();
            processor.ResetArgument();
            foreach (var product in products)
                apply(product, processor, argument);
        }

        static void Subject(Product p, IProcessor processor, object argument)
        {
            p.Subject = processor.Process(p.Subject, argument);
        }

        [Fact]
        public void TextProcessors_AddRemoveAndCaseEachSelectedProductsTitle()
        {
            var products = Products();
            var front = new FrontAddTextProcessor(true) { Argument = "New " };
            Run(front, products, Subject);
            // ResetArgument inside Run has cleared the editor's text.
            Assert.Equal("", front.Argument);

            var behind = new BehindRemoveTextProcessor(true);
            behind.Argument.Text = " XL";
            Run(behind, products, Subject);

            // After the add and the removal, the titles read "New red CAR cover" and "New blue car
            // mat". So " XL" was removed despite its case, and the second title, which lacked it,
            // was left alone. Proper casing then gives "New Red Car Cover" and "New Blue Car Mat".
            Run(new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.Proper), products, Subject);

            Assert.Equal(new[] { "New Red Car Cover", "New Blue Car Mat" }, Array.ConvertAll(products, p => p.Subject));
            // Nothing to add is refused; a text equal to the one removed is not emptied.
            Assert.True(front.HasError);
            behind.Argument.Text = "new red car cover";
            Assert.Equal("New Red Car Cover", (string)((IProcessor)behind).Process("New Red Car Cover", behind.GetArgument()));
        }

        [Fact]
        public void FindAndReplace_ReplacesInEachTitle_AndComesBackFromATemplate()
        {
            var processor = new FindAndReplaceTextProcessor(true);
            Assert.True(processor.HasError);
            processor.Argument.FindText = "CAR";
            processor.Argument.ReplaceText = "Auto";

            // A batch-edit template keeps the argument's type name and its JSON, and the platforms'
            // ActionItem rebuilds it from them.
            Assert.Equal("JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor+Info", processor.GetTypes().FullName);
            var restored = new FindAndReplaceTextProcessor.Info();
            restored.DeserializeObject(processor.Argument.SerializeObject());

            var products = Products();
            // The lambda ignores the argument Run took and passes the restored copy. The result
            // therefore proves the JSON round trip kept FindText and ReplaceText.
            Run(processor, products, (p, proc, arg) => Subject(p, proc, restored));
            Assert.Equal(new[] { "red Auto cover xl", "blue Auto mat" }, Array.ConvertAll(products, p => p.Subject));

            restored.IgnoreCase = false;
            // With IgnoreCase off, only the exact-case CAR is replaced and the lowercase car
            // stays.
            Assert.Equal("car Auto", (string)((IProcessor)processor).Process("car CAR", restored));
        }

        [Fact]
        public void NumberProcessors_ChangeEachPriceAndStock_RoundedToTheModelsDecimals()
        {
            var products = Products();
            // Adding 15 percent with two decimals turns 10 into 11.5 and 19.99 into 22.9885,
            // rounded to 22.99.
            var percent = new AddPercentageProcessor(2) { Argument = 15 };
            Run(percent, products, (p, proc, arg) => p.Price = proc.Process(p.Price, arg));
            Assert.Equal(new[] { 11.5, 22.99 }, Array.ConvertAll(products, p => p.Price));

            // Stock is an int field, and an argument read back from a template is an int.
            var subtract = new SubtractNumberProcessor(0);
            // SetArgument is given an int, as a template gives back. Stocks go 5-2=3 and 1-2=-1,
            // so stock may go negative.
            subtract.SetArgument(2);
            Run(subtract, products, (p, proc, arg) => p.Stock = (int)proc.Process(p.Stock, arg));
            Assert.Equal(new[] { 3, -1 }, Array.ConvertAll(products, p => p.Stock));

            var keep = new NumberKeepDigitProcessor();
            keep.Argument.Digit = 1;
            // Keeping one digit leaves 11.5 as it is and rounds 22.99 to 23.0.
            Run(keep, products, (p, proc, arg) => p.Price = proc.Process(p.Price, arg));
            Assert.Equal(new[] { 11.5, 23.0 }, Array.ConvertAll(products, p => p.Price));

            // A zero divisor and a 16-digit precision are both refused through HasError rather
            // than by throwing.
            var divide = new DivideNumberProcessor(2) { Argument = 0 };
            Assert.True(divide.HasError);
            keep.Argument.Digit = 16;
            Assert.True(keep.HasError);
        }

        [Fact]
        public void ComboProcessor_SetsTheChosenItem_MatchedInTheListWhenRestored()
        {
            var items = new[] { "上架", "下架" };
            // The items come from a function, and two items match when they are equal ignoring
            // case.
            var processor = new ComboProcessor<string>((a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase), () => items, null);
            Assert.True(processor.HasError);

            // A new string equal to items[1] but not the same object. Assert.Same shows
            // SetArgument replaces it with the list's own item.
            processor.SetArgument(new string("下架".ToCharArray()));
            Assert.Same(items[1], processor.Argument);
            var products = Products();
            Run(processor, products, Subject);
            Assert.Equal(new[] { "下架", "下架" }, Array.ConvertAll(products, p => p.Subject));
        }
    }
}
