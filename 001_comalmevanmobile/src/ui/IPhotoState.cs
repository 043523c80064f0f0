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
		/// <summary>
		/// The photos waiting to be sent, as the screen shows them.
		/// </summary>
		System.Collections.Generic.List<Uri> photoURIs { set; }
		void positionPhotos();
		/// <summary>
		/// The columns of the step counter beside the photos: the first shown and how many.
		/// </summary>
		int firstVisibleCol();
		int countVisibleCols();
	}
}
