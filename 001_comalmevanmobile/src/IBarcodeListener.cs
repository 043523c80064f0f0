/*
 * Callback contract that receives the text of a read barcode.
 */
using System;

namespace com.almevan.mobile
{
	public interface IBarcodeListener
	{
        void onReadBarcode(String barcodeData);
	}
}
