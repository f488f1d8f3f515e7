// Stand-in for Syncfusion's PDF library (font part), which can't be had here; the PDF work is handed
// to PDFsharp. PDFsharp finds no fonts by itself on Linux: this resolver gives it Debian's
// fonts-liberation for the standard fonts (Helvetica -> Liberation Sans) and the bytes of fonts
// read from a stream, each under a family name of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using PdfSharp.Fonts;

namespace Syncfusion.Pdf.Graphics
{
    internal sealed class PdfFontResolver : IFontResolver
    {
        private const string LiberationFolder = "/usr/share/fonts/truetype/liberation";
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, byte[]> StreamFaces = new Dictionary<string, byte[]>();
        private static bool _installed;

        internal static void Install()
        {
            lock (Gate)
            {
                if (!_installed && GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new PdfFontResolver();
                }

                _installed = true;
            }
        }

        /// <summary>Keeps the font's bytes and returns the family name they go by.</summary>
        internal static string Register(Stream fontStream)
        {
            if (fontStream == null)
            {
                throw new ArgumentNullException(nameof(fontStream));
            }

            var copy = new MemoryStream();
            if (fontStream.CanSeek)
            {
                fontStream.Position = 0;
            }

            fontStream.CopyTo(copy);
            byte[] data = copy.ToArray();
            string name;
            using (var sha = SHA256.Create())
            {
                name = "TrueTypeStream-" + BitConverter.ToString(sha.ComputeHash(data), 0, 8).Replace("-", "");
            }

            lock (Gate)
            {
                StreamFaces[name] = data;
            }

            return name;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            lock (Gate)
            {
                if (StreamFaces.ContainsKey(familyName))
                {
                    return new FontResolverInfo(familyName, bold, italic);
                }
            }

            string face = bold ? (italic ? "BoldItalic" : "Bold") : (italic ? "Italic" : "Regular");
            return new FontResolverInfo("LiberationSans-" + face);
        }

        public byte[] GetFont(string faceName)
        {
            lock (Gate)
            {
                if (StreamFaces.TryGetValue(faceName, out var data))
                {
                    return data;
                }
            }

            string path = Path.Combine(LiberationFolder, faceName + ".ttf");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Standard PDF fonts need Debian's fonts-liberation package.", path);
            }

            return File.ReadAllBytes(path);
        }
    }
}
