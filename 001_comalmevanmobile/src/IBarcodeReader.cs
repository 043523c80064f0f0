/*
 * Contract for a barcode reader that reports attachment and enablement, scans on demand, and keeps
 * listeners that notifyBarcodeListeners hands read data to.
 */
using System;

namespace com.almevan.mobile
{
	public interface IBarcodeReader
	{
        bool isAttached();
        bool isEnabled();
        bool enable();
        bool disable();
        String scan();
        void addBarcodeListener(IBarcodeListener listener);
        void removeBarcodeListener(IBarcodeListener listener);
        void notifyBarcodeListeners(String barcodeData);
	}
}
