/*
 * Text label contract: get or set its text, set its text color, plus visibility.
 */
namespace com.almevan.mobile.ui
{
	public interface ILabel : IVisibility
	{
		string getText();
		void setText(string text);
		void setTextColor(int color);
	}
}
