/*
 * Maps a session's MsgRank to one of six application image resources for display, in one direction
 * only.
 */
using System;
using System.Windows.Data;
using JSON.GTA.IM.Model;
using System.Windows;
using System.Windows.Media;


namespace JSON.GTA.IM.Converter
{
    public class SessionRankConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value is parsed from its string form, so an enum value, its name or a
                // numeric string all work; a string that names no MsgRank makes Enum.Parse throw.
                MsgRank rank = (MsgRank)Enum.Parse(typeof(MsgRank), value.ToString());
                // A rank outside the six cases falls through to null, as does a null value.
                switch (rank)
                {
                    case MsgRank.White: return Application.Current.Resources["Images_Message_White"] as ImageSource;
                    case MsgRank.Red: return Application.Current.Resources["Images_Message_Red"] as ImageSource;
                    case MsgRank.Orange: return Application.Current.Resources["Images_Message_Orange"] as ImageSource;
                    case MsgRank.Green: return Application.Current.Resources["Images_Message_Green"] as ImageSource;
                    case MsgRank.Blue: return Application.Current.Resources["Images_Message_Blue"] as ImageSource;
                    case MsgRank.Purple: return Application.Current.Resources["Images_Message_Purple"] as ImageSource;
                }

            }
            return null;
        }

        /// <summary>
        /// Converting back is not supported, so bindings must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
