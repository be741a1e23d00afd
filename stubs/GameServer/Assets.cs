// Stand-in for the game server's asset bundle download (ab_down_url): a file of AssetBundleFolder as it is,
// or a folder of it zipped on the fly.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        byte[] ReadBundle(string relativePath)
        {
            if (string.IsNullOrEmpty(AssetBundleFolder) || relativePath.Contains(".."))
                return null;
            string path = Path.Combine(AssetBundleFolder, relativePath.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(path))
                return File.ReadAllBytes(path);
            if (!Directory.Exists(path))
                return null;
            using (var buffer = new MemoryStream())
            {
                using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        if (file.EndsWith(".meta", StringComparison.Ordinal))
                            continue;
                        string name = Path.GetRelativePath(path, file).Replace(Path.DirectorySeparatorChar, '/');
                        using (var entry = zip.CreateEntry(name, CompressionLevel.Fastest).Open())
                        using (var source = File.OpenRead(file))
                            source.CopyTo(entry);
                    }
                }
                return buffer.ToArray();
            }
        }
    }
}
