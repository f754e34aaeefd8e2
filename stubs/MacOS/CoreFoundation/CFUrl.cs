// Stand-in for CoreFoundation.CFUrl of the macOS bindings: a URL, from a file path or a URL string.
using System;
using System.IO;

namespace CoreFoundation
{
    public class CFUrl
    {
        readonly Uri uri;

        CFUrl(Uri uri)
        {
            this.uri = uri;
        }

        public static CFUrl FromFile(string filename) => new CFUrl(new Uri(Path.GetFullPath(filename)));

        /// <summary>Null when the string is not a URL (relative to baseurl when one is given).</summary>
        public static CFUrl FromUrlString(string url, CFUrl baseurl)
        {
            var ok = baseurl == null ? Uri.TryCreate(url, UriKind.Absolute, out var result) : Uri.TryCreate(baseurl.uri, url, out result);
            return ok ? new CFUrl(result) : null;
        }

        /// <summary>The local path of a file URL; null for other URLs.</summary>
        public string FileSystemPath => uri.IsFile ? uri.LocalPath : null;
    }
}
