using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// What a product editor shows of the account's translation service: the characters left.
    /// The two texts are the source and target the editor translates between (empty: chosen later).
    /// </summary>
    public class ShowTranslateShopViewModel : NotifyPropertyBase
    {
        public ShowTranslateShopViewModel(string source, string target)
        {
            Source = source;
            Target = target;
        }

        public string Source { get; private set; }

        public string Target { get; private set; }

        private double _charactersRemaining;

        public double CharactersRemaining
        {
            get { return _charactersRemaining; }
            set
            {
                if (_charactersRemaining != value)
                {
                    _charactersRemaining = value;
                    OnPropertyChanged("CharactersRemaining");
                }
            }
        }
    }
}
