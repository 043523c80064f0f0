namespace com.almevan.mobile.ui
{
	/// <summary>
	/// Callback for a button press; data is the object the button carries.
	/// </summary>
	public delegate void ButtonListener(object data);
}
