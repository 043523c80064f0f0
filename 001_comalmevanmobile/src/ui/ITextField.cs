namespace com.almevan.mobile.ui
{
	/// <summary>
	/// Editable text field built on the label contract, which can also be disabled.
	/// </summary>
	public interface ITextField : ILabel, IVisibility, IFocusable
	{
		void setEnabled(bool bEnabled);
	}

	public static class ITextFieldExtensions
	{
		public static void setEditable(this ITextField tf, bool bEditable)
		{
			tf.setEnabled(bEditable);
		}
	}
}

namespace com.almevan.mobile.ui
{
	/// <summary>
	/// The field calls of the scan screens' design, onto the field's own.
	/// </summary>
	public static class TextFieldExtensions
	{
		public static void setFocus(this ITextField tf)
		{
			tf.requestFocus();
		}

		public static void clear(this ITextField tf)
		{
			tf.setText("");
		}
	}
}
