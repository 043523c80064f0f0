namespace com.almevan.mobile.data
{
	using System;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	/// <summary>
	/// Screen handler for creating events. NORMAL_MODE, STEP_MODE and SIMPLE_MODE pick the flow,
	/// and step records progress up to LAST_STEP.
	/// </summary>
	public class CreateEventHandler : PhotoDataHandler
	{
		public const int NORMAL_MODE = 0;

		public const int STEP_MODE = 1;

		public const int SIMPLE_MODE = 2;

		public const int LAST_STEP = 3;

		public const string SELECTION_ALL_JOBS = "--All Jobs at Stop--";

		public const int REF_TYPE_UNKNOWN = 0;

		public const int REF_TYPE_PIECE = 1;

		public const int REF_TYPE_CONTAINER = 2;

		public IChoiceBox cbLocation;

		/// <summary>
		/// Events created on this screen; subclasses load them for display.
		/// </summary>
		protected Vector createdEvents = new Vector();

		public virtual void loadContainer()
		{
		}

		public virtual void loadCreatedEvents()
		{
		}

		public virtual void setInitialFocus()
		{
		}

		public IChoiceBox cbEventType;

		public IChoiceBox cbEventReason;

		public IChoiceBox cbPiece;

		public IChoiceBox cbContainer;

		public IChoiceBox cbOrderNumber;

		public ITextField tfNote;

		public ILabel lblReference;

		public ITextField tfReference;

		public IChoiceBox cbCreatedEvents;

		public IChoiceBox cbMissingRefs;

		public ILabel btnBack;

		public ILabel btnEnter;

		public ILabel btnScan;

		public ILabel btnPhoto;

		public string sFilter;

		public bool bBarcodeScanIsNewContainer;

		public int previousContainerIndex;

		protected int step;

		private Hashtable hValidReferences;

		private Vector vValidReferences;

		/// <summary>
		/// One reference the driver may enter. refType takes the REF_TYPE_* values, and vItems
		/// holds the entries that match it.
		/// </summary>
		protected class ValidReference
		{
			public static readonly Type type = new RuntimeHandleClass(typeof(CreateEventHandler.ValidReference));

			public string reference;

			public int refType;

			public Vector vItems;

			public string routes;

			public string manifests;

			public string drivers;
		}
	}
}
