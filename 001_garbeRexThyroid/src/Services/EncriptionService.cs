/*
 * Produces a one-way SHA-512 digest of a string's UTF-8 bytes, Base64-encoded; equal inputs always
 * give equal output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace garbeRex.Thyroid.Services
{
    public static class EncriptionService
    {
        public static string Encript(string content)
        {
            UTF8Encoding textConverter = new UTF8Encoding();
            byte[] originalBytes = textConverter.GetBytes(content);
            using (SHA512Managed sha512hash = new SHA512Managed())
            {
                byte[] hashBytes = sha512hash.ComputeHash(originalBytes);
                // 64 digest bytes always encode to 88 Base64 characters.
                return Convert.ToBase64String(hashBytes);
            }
        }
    }
}
