/*
 * Holds the settings for a tort action: which fields to check, kept as combined TortField flags,
 * and which TortActionType to take. Both properties raise a change notice only when the value
 * really changes.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    public class TortActionSetting : NotifyPropertyBase
    {
        /// <summary>
        /// Starts with four fields combined: LocalTitle, PropertyIs, SpuDescription and
        /// OtherPlatformImage.
        /// </summary>
        private TortField _tortFields = TortField.LocalTitle | TortField.PropertyIs | TortField.SpuDescription | TortField.OtherPlatformImage;
        public TortField TortFields
        {
            get { return _tortFields; }
            set
            {
                if (_tortFields != value)
                {
                    _tortFields = value;
                    OnPropertyChanged("TortFields");
                }
            }
        }

        /// <summary>
        /// Holds the default value of TortActionType until it is set.
        /// </summary>
        private TortActionType _selectTortActionType;
        public TortActionType SelectTortActionType
        {
            get { return _selectTortActionType; }
            set
            {
                if (_selectTortActionType!=value)
                {
                    _selectTortActionType=value;
                    OnPropertyChanged("SelectTortActionType");

                }
            }
        }

    }
}
