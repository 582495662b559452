/*
 * Adds HTTP request helpers. The only one sets Basic authentication.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace CallaLio.UtilityClasses
{
    public static class HttpRequestExtensions
    {
        /// <summary>Basic authentication with this user name and password.</summary>
        public static void SetBasicAuthHeader(this HttpRequestMessage request, string userName, string password)
        {
            // Joins "user:password", encodes it as UTF-8, then Base64. This replaces any
            // Authorization header already set.
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
        }
    }
}
