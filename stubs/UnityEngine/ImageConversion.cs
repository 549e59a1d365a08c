// Engine stand-in (Unity): ImageConversion.LoadImage, reading the size from PNG or JPEG headers (no pixels).
namespace UnityEngine
{
    public static class ImageConversion
    {
        // Resizes the texture to the image's size; false, and no change, on other data.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null)
            {
                return false;
            }
            // Only the header is read, so data whose header passes gives true here even when the
            // image data after it is cut short or damaged; Unity decodes the whole image.
            if (PngSize(data, out int width, out int height) || JpegSize(data, out width, out height))
            {
                tex.width = width;
                tex.height = height;
                return true;
            }
            return false;
        }

        // Signature, then the IHDR chunk: length, "IHDR", width, height (big-endian).
        static bool PngSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < 8; i++)
            {
                if (d[i] != signature[i])
                {
                    return false;
                }
            }
            if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R')
            {
                return false;
            }
            width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return width > 0 && height > 0;
        }

        // SOI, then marker segments until a start-of-frame (SOF0-SOF15 but DHT, JPG, DAC) gives height and width.
        static bool JpegSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int p = 2;
            while (p + 3 < d.Length)
            {
                if (d[p] != 0xFF)
                {
                    return false;
                }
                byte marker = d[p + 1];
                if (marker == 0xFF)
                {
                    p++;
                    continue;
                }
                if (marker == 0x01 || marker >= 0xD0 && marker <= 0xD7)
                {
                    p += 2;
                    continue;
                }
                if (marker == 0xD9 || marker == 0xDA)
                {
                    return false;
                }
                int length = (d[p + 2] << 8) | d[p + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    if (p + 8 >= d.Length)
                    {
                        return false;
                    }
                    height = (d[p + 5] << 8) | d[p + 6];
                    width = (d[p + 7] << 8) | d[p + 8];
                    return width > 0 && height > 0;
                }
                p += 2 + length;
            }
            return false;
        }
    }
}
