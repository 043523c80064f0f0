/*
 * Date picker contract: read or set the date as a string or Date, enable, focus, show.
 */
namespace com.almevan.mobile.ui
{
	using Date = com.almevan.compatibility.java.Date;

	public interface IDatePicker : IFocusable, IVisibility
	{
		string getDateString();
		Date getDate();
		void setDate(string date);
		void setDate(Date date);

		bool isEnabled();
		void setEnabled(bool bEnabled);
	}
}
