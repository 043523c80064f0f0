/*
 * Time picker contract: read or set the time as a string or Date, enable, focus, show.
 */
namespace com.almevan.mobile.ui
{
	using Date = com.almevan.compatibility.java.Date;
	
	public interface ITimePicker : IFocusable, IVisibility
	{
		string getTimeString();
		Date getTime();
		void setTime(string time);
		void setTime(Date time);
		
		bool isEnabled();
		void setEnabled(bool bEnabled);
	}
}
