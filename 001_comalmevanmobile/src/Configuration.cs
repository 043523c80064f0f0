namespace com.almevan.mobile
{
    /// <summary>
    /// The app's build settings.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// No key is kept here: the map stand-in asks for none.
        /// </summary>
        public const string kMapsAPIKey = "";
    }
}
