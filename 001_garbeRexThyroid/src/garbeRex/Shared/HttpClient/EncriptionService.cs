/*
 * Returns the Base64 text of the SHA-512 hash of a string's UTF-8 bytes; equal inputs always give
 * the same 88-character output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace garbeRex.Shared.HttpClient
{
    public static class EncriptionService
    {
        public static string Encript(string content)
        {
            var encoding = new UTF8Encoding();
            var contentAsByteArray = encoding.GetBytes(content);
            using (var hashAlgorithm = SHA512.Create())
            {
                return Convert.ToBase64String(hashAlgorithm.ComputeHash(contentAsByteArray));
            }
        }
    }
}
