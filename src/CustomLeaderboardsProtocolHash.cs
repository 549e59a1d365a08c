/*
 * Concatenates its arguments in order with no separator and returns the SHA-256 of their UTF-8
 * bytes as hex; the request builder in the protocol class signs each message with it.
 */
using System.Security.Cryptography;
using System.Text;

public class CustomLeaderboardsProtocolHash
{
    public CustomLeaderboardsProtocolHash()
    {
    }

    public string Hash(params string[] strings)
    {
        string total = string.Empty;
        foreach(string s in strings)
        {
            total = total + s;
        }
        return HashString(total);
    }

    private string HashString(string text)
    {
        SHA256Managed hashstring = new SHA256Managed();
        StringBuilder builder = new StringBuilder();
        byte[] utfString = Encoding.UTF8.GetBytes(text);
        int utfNCount = Encoding.UTF8.GetByteCount(text);
        byte[] hash = hashstring.ComputeHash(utfString, 0, utfNCount);

        foreach(byte b in hash)
        {
            // Format "x2" gives two lowercase digits per byte, e.g. 10 becomes "0a", so the
            // 32-byte digest yields 64 characters.
            builder.Append(b.ToString("x2"));
        }

        return builder.ToString();
    }
}
