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
