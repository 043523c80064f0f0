/*
 * Moves a screen's taken photos, held in photoURIs, into the static vPhotosToSend queue that all
 * handlers share. commitPhotosToSend appends one PhotoInfo per photo. removeAllPhotos drops queued
 * entries whose URI is in the given list, but only when bDeleteFiles is true.
 */
using System;
using com.almevan.compatibility.java;


namespace com.almevan.mobile.data
{

	using lorraLor.utility;

	public class PhotoDataHandler : DataHandler
	{
		public const string DEFAULT_DELIMITER = "^";

		public static Vector vPhotosToSend;

		public object photoURIs;

		public virtual void removePhoto(System.Uri photoURI, bool bDeleteFile)
		{
			AppUtility.removePhoto(photoURIs, photoURI);
		}

		public virtual void removeAllPhotos(bool bDeleteFiles)
		{
			removeAllPhotos(photoURIs, bDeleteFiles);
		}

		public static void removeAllPhotos(object photoURIs, bool bDeleteFiles)
		{
			var vPhotoURIs = AppUtility.toVector(photoURIs);
			if (bDeleteFiles == true)
			{
				PhotoInfo photoInfo;
				// Walks from the end so that removeElementAt never shifts an entry that is not yet
				// checked.
				int p = vPhotosToSend.Size() - 1;
				while (p >= 0)
				{
					photoInfo = vPhotosToSend.elementAt(p) as PhotoInfo;
					if (vPhotoURIs.contains(photoInfo.photoURI) == true)
					{
						vPhotosToSend.removeElementAt(p);
					}
					p--;
				}
			}
		}

		public void commitPhotosToSend(int photoType, string ids, bool bClearPhotoURIs)
		{
			commitPhotosToSend(photoType, ids, bClearPhotoURIs, false);
		}

		public void commitPhotosToSend(int photoType, string ids, bool bClearPhotoURIs, bool bHaveSignature)
		{
			var vPhotoURIs = AppUtility.toVector(photoURIs);
			int n = vPhotoURIs.Size();
			for (int i = 0; i < n; i++)
			{
				// Sequence counts from 1, so three photos get 1, 2 and 3 under the same IDs.
				vPhotosToSend.addElement(new PhotoInfo(photoType, ids, i + 1, vPhotoURIs.elementAt(i) as System.Uri, bHaveSignature));
			}
			if (bClearPhotoURIs == true)
			{
				photoURIs = null;
			}
		}

		static PhotoDataHandler()
		{
			vPhotosToSend = new Vector();
		}

	}

}
