using com.almevan.mobile;

namespace com.almevan.mobile
{
    /// <summary>
    /// Implements IBarcodeReader for use where no hardware scanner is present.
    /// </summary>
    public class BarcodeReaderDummy : IBarcodeReader
    {
        public void addBarcodeListener(IBarcodeListener listener) { }
        public void removeBarcodeListener(IBarcodeListener listener) { }
        public void notifyBarcodeListeners(string barcodeData) { }
    }
}
