using System.Security.Cryptography;
using System.Text;

namespace Server.Tools
{
    public static class MD5Helper
    {
        /// <summary>
        /// The MD5 of the text's UTF-8 bytes, as 32 upper-case hex digits.
        /// </summary>
        public static string get_md5_string(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            StringBuilder builder = new StringBuilder(32);
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }
    }
}
