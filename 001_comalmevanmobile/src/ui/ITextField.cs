namespace com.almevan.mobile.ui
{
	/// <summary>
	/// Editable text field built on the label contract, which can also be disabled.
	/// </summary>
	public interface ITextField : ILabel, IVisibility, IFocusable
	{
		void setEnabled(bool bEnabled);
	}
}
