using System.ComponentModel;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The translation panel of a product editor: the text, its translation and the account's remaining
    /// translation characters.
    /// </summary>
    public class ShowTranslateShopViewModel : INotifyPropertyChanged
    {
        private double _charactersRemaining;

        public ShowTranslateShopViewModel(string text, string translation)
        {
            Text = text;
            Translation = translation;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get; set; }

        public string Translation { get; set; }

        public double CharactersRemaining
        {
            get { return _charactersRemaining; }
            set
            {
                _charactersRemaining = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CharactersRemaining"));
            }
        }
    }
}
