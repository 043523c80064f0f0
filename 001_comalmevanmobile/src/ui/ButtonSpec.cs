/*
 * Describes a dialog button as its text, an optional data object and an optional ButtonListener.
 * The nested No, Ok and Cancel classes offer ready-made NoOp instances labelled with the constant
 * texts and with no listener. Dialog code can fire the button through invokeListener or through
 * the callback property.
 */
using com.almevan.mobile.ui;
using Foundation;
using System.Runtime.CompilerServices;


namespace com.almevan.mobile.ui
{
	public partial class ButtonSpec
	{
		public const string YES = "Yes";
		public const string NO = "No";
		public const string OK = "OK";
		public const string CANCEL = "Cancel";

		public partial class No : ButtonSpec
		{
			public static readonly No NoOp = new No(ButtonSpec.NO);

			public No(string text) : base(text) { }
		}

		public partial class Ok : ButtonSpec
		{
			public static readonly ButtonSpec NoOp = new Ok(ButtonSpec.OK);

			public Ok(string text) : base(text) { }
		}

		public partial class Cancel : ButtonSpec
		{
			public static readonly ButtonSpec NoOp = new Cancel(ButtonSpec.CANCEL);

			public Cancel(string text) : base(text) { }
		}

		private string text;
		/// <summary>
		/// This is what the parameterless invokeListener passes to the listener. It stays null
		/// unless it is set by the three-argument constructor or by setData.
		/// </summary>
		private object data;
		private ButtonListener listener;

		public ButtonSpec(string text)
		{
			this.text = text;
		}

		public ButtonSpec(string text, ButtonListener listener)
		{
			this.text = text;
			this.listener = listener;
		}

		public ButtonSpec(string text, object data, ButtonListener listener)
		{
			this.text = text;
			this.data = data;
			this.listener = listener;
		}

		public string buttonText
		{
			get { return text; }
		}

		public ButtonListener buttonListener
		{
			get { return listener; }
		}

		public string label
		{
			get { return text; }
		}

		/// <summary>
		/// Wraps invokeListener() as an Action, so the stored data is the argument passed.
		/// </summary>
		public System.Action callback
		{
			get { return invokeListener; }
		}

		public void setListener(ButtonListener listener)
		{
			this.listener = listener;
		}

		public void setText(string text)
		{
			this.text = text;
		}

		public void setData(object data)
		{
			this.data = data;
		}

		public void invokeListener()
		{
			this.invokeListener(data);
		}

		/// <summary>
		/// dataOverride replaces the stored data for this call only. With no listener, as in the
		/// NoOp buttons, nothing happens.
		/// </summary>
		public void invokeListener(object dataOverride)
		{
			if (listener != null)
				listener(dataOverride);
		}
	}
}
