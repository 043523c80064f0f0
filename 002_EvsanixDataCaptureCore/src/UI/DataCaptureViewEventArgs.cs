/*
 * Holds the new size and target interface orientation reported when a data capture view changes
 * size, both captured once at construction.
 */
using System;
using CoreGraphics;
using UIKit;

namespace Evsanix.DataCapture.Core.UI
{
    public sealed class DataCaptureViewEventArgs : EventArgs
    {
        private readonly CGSize size;
        private readonly UIInterfaceOrientation targetOrientation;

        public DataCaptureViewEventArgs(DataCaptureView dataCaptureView, CGSize size, UIInterfaceOrientation targetOrientation)
        {
            this.size = size;
            this.targetOrientation = targetOrientation;
        }
    }
}
