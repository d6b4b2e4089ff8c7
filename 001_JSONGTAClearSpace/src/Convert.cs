namespace JSON.GTA.ClearSpace
{
    /// <summary>
    /// Reads the values of Config.xml; text that does not parse gives false or 0.
    /// </summary>
    public static class Convert
    {
        public static bool ToBool(string value)
        {
            bool result;
            return bool.TryParse(value, out result) ? result : value == "1";
        }

        public static int ToInt(string value)
        {
            int result;
            int.TryParse(value, out result);
            return result;
        }
    }
}
