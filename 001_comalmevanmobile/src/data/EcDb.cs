using System;

namespace com.almevan.mobile.db
{
    public class EcDb
    {
        /// <summary>
        /// Reads a big-endian int from the first four bytes (fewer bytes give a smaller int).
        /// </summary>
        public static int array2int(byte[] bytes)
        {
            int value = 0;
            for (int i = 0; i < bytes.Length && i < 4; i++) value = (value << 8) | (bytes[i] & 0xff);
            return value;
        }
    }
}
