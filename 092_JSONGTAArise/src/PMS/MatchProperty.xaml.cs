using System.Windows.Controls;

namespace JSON.GTA.Arise.PMS
{
    /// <summary>
    /// The property matching of a captured product: its view model's PropertyOptions, each with the
    /// AttributeOption chosen for it.
    /// </summary>
    public partial class MatchProperty : UserControl
    {
        public MatchProperty()
        {
            InitializeComponent();
        }
    }
}
