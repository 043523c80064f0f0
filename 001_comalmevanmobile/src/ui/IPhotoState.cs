namespace com.almevan.mobile.ui
{
	using System;

	/// <summary>
	/// Screen state that lays out and removes attached photos.
	/// </summary>
	public interface IPhotoState
	{
		int getFirstPhotoY();
		void removePhoto(Uri photoURI);
	}
}
