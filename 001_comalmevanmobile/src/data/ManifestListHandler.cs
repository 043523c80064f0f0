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
        /// The list's sort orders: the manifest record's field each sorts on.
        /// </summary>
        public const int SORT_BY_MANIFEST_ID   = 0;
        public const int SORT_BY_MANIFEST_TYPE = 2;
        public const int SORT_BY_STOP_ID       = 4;

        public int  dataSortOrder = SORT_BY_MANIFEST_ID;
        public bool sortOrderAscending = true;
        public bool StateViewOnly;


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

        public ManifestListHandler (IUI ui) {
            this.ui = ui;
            this.appData = app.getData();
        }

        /// <summary>
        /// The rows: a row to create a manifest, then the manifests the server sent last, in the
        /// list's sort order.
        /// </summary>
        public void loadListData () {
            vListItems.removeAllElements();
            vListItems.addElement(new BaseHandler.DrvManifest(ApplicationData.SELECTION_NEW));
            if (appData.vManifests != null)
                vListItems.AddRange(appData.vManifests);
            sortBy(dataSortOrder, sortOrderAscending);
            if (stateRefreshListener != null)
                stateRefreshListener();
        }

        /// <summary>
        /// Sorts the manifest rows on the order's field; the row to create a manifest stays first.
        /// </summary>
        public void sortBy (int order, bool ascending) {
            vListItems.Sort(1, vListItems.size() - 1, System.Collections.Generic.Comparer<object>.Create((a, b) =>
                (ascending ? 1 : -1) * string.CompareOrdinal(((EcListItem)a).text[order], ((EcListItem)b).text[order])));
        }

        /// <summary>
        /// The row to create a manifest opens that screen; a manifest becomes the current one and
        /// its jobs and stops are downloaded.
        /// </summary>
        public virtual void selectManifest (object selectedItem) {
            BaseHandler.DrvManifest manifest = (BaseHandler.DrvManifest) selectedItem;
            if (manifest.ManifestID == ApplicationData.SELECTION_NEW) {
                app.transitionState(app.getCurrentState(), StateMachine.CREATE_MANIFEST_STATE);
                return;
            }
            appData.SelectedManifestNumber = manifest.ManifestID;
            app.startHttp(HttpHandler.MODE_GET_STOPS, (IUI) app.getState(StateMachine.HTTP_STATE), null);
        }
    }
}
