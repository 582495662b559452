using System;
using System.Text;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Encodes a value for the web pages' query strings.
    /// </summary>
    public class Encryption
    {
        public string Encrypt(string value)
        {
            return Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty)));
        }
    }
}
