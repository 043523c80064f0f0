namespace com.almevan.mobile.ui
{
	/// <summary>
	/// Signature capture surface; its data round-trips as an encoded string.
	/// </summary>
	public interface ISignaturePad
	{
		void setReadOnly(bool bReadOnly);
		void clear();
		bool hasData();
		int getWidth();
		int getHeight();
		void drawLine(float x1, float y1, float x2, float y2);
		string getEncodedSignatureData();
		void loadSignature(string encodedSignatureData);
		/// <summary>
		/// The signature, or null when nothing is drawn.
		/// </summary>
		string getData();
		void saveDataToFile(string path);
	}
}
