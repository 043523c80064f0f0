/*
 * Implements IBarcodeReader as a reader that is never attached. Every query and switch returns
 * false, scan returns null, and listener registration and notification do nothing, so callers
 * always see no scanner.
 */
using com.almevan.mobile;

namespace com.almevan.mobile
{
    public class BarcodeReaderDummy : IBarcodeReader
    {
        public bool isAttached() { return false; }
        public bool isEnabled() { return false; }
        public bool enable() { return false; }
        public bool disable() { return false; }
        public string scan() { return null; }
        public void addBarcodeListener(IBarcodeListener listener) { }
        public void removeBarcodeListener(IBarcodeListener listener) { }
        public void notifyBarcodeListeners(string barcodeData) { }
    }
}
