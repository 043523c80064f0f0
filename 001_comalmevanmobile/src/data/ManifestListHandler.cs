namespace com.almevan.mobile.data
{
	using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;

    /// <summary>
    /// Summary description for ManifestListHandler.
    /// </summary>
    public class ManifestListHandler : DataHandler
    {
        public const int SORT_MANIFEST = 0;
        public const int SORT_DATE     = 1;

        /// <summary>
        /// Static, so the chosen sort order is shared by every list handler.
        /// </summary>
        public static int sortOrder = SORT_MANIFEST;

        public IUI ui;

        private int     manifestsFor;
        private string  driverOrRoute;

        /// <summary>
        /// stateInput must be an object array in the order UI, int manifestsFor, string
        /// driverOrRoute; any other shape throws an invalid cast.
        /// </summary>
        public virtual void loadStateInput (object stateInput) {
           object[] states = (object[]) stateInput;

           ui = (IUI) states[0];
           manifestsFor = (int) states[1];
           driverOrRoute = (string) states[2];
        }

        public virtual void selectManifest (object selectedItem) {
        }
    }
}
