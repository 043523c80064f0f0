using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

using com.almevan.compatibility.java;

namespace com.almevan.mobile.ios.utils
{
    /// <summary>
    /// A photo of a form: the image as base64 JPEG data, and its file.
    /// </summary>
    public class PhotoData
    {
        internal String photo = "";
        private Uri uri;

        public String getPhoto()
        {
            return photo;
        }

        public Uri getURI()
        {
            return uri;
        }

        public void setURI(Uri uri)
        {
            this.uri = uri;
            if (uri == null)
                photo = "";
        }
    }

    /// <summary>
    /// The images a form holds between its steps.
    /// </summary>
    public static class ImageStorage
    {
        public static void disposeData()
        {
            Common.photoQ.Clear();
        }
    }

    /// <summary>
    /// The image a photo is taken for, by its place on the form.
    /// </summary>
    public class CurrentImage
    {
        public int imgId = 1;
    }

    /// <summary>
    /// A row of buttons of which one is on.
    /// </summary>
    [Register("ToggleButtons")]
    public class ToggleButtons : UISegmentedControl
    {
        public int selectedToggledButtonIndex
        {
            get { return (int)SelectedSegment; }
        }
    }
}
