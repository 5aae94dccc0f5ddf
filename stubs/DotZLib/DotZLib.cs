// Stand-in for DelSole.DotZLibCompressor (zlib, file to file), which is not served; the work is
// handed on to SharpZipLib's zlib streams.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace DelSole.DotZLibCompressor
{
    public class DotZLib
    {
        public static void Compress(string source, string destination)
        {
            using (FileStream input = File.OpenRead(source))
            using (var output = new DeflaterOutputStream(File.Create(destination)))
            {
                input.CopyTo(output);
            }
        }

        public static void Decompress(string source, string destination)
        {
            using (var input = new InflaterInputStream(File.OpenRead(source)))
            using (FileStream output = File.Create(destination))
            {
                input.CopyTo(output);
            }
        }
    }
}
