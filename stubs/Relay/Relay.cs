// Stand-in for the vendor's cloud relay, through which agents outside the network upload their
// scans (it can't be reached here). The uploads waiting on the relay are files in the folder named
// by the environment variable RELAY_DIR: one file per upload, named by the agent's asset key
// (<key> or <key>.<ext>) and holding the scan compressed as the agent uploads it; the file's time
// is the upload's. No folder: nothing is waiting.
namespace RelayStandIn;

public class RelayUpload
{
    private readonly string file;

    internal RelayUpload(string file, Guid assetKey)
    {
        this.file = file;
        AssetKey = assetKey;
        UploadDate = File.GetLastWriteTime(file);
    }

    public Guid AssetKey { get; }

    public DateTime UploadDate { get; }

    public byte[] Download() => File.ReadAllBytes(file);

    /// <summary>Takes the upload off the relay.</summary>
    public void Remove() => File.Delete(file);
}

public static class Relay
{
    public static List<RelayUpload> WaitingUploads()
    {
        var folder = Environment.GetEnvironmentVariable("RELAY_DIR");
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
            return new List<RelayUpload>();
        }

        return Directory.GetFiles(folder)
            .Select(f => Guid.TryParse(Path.GetFileNameWithoutExtension(f), out var key) ? new RelayUpload(f, key) : null)
            .Where(u => u != null)
            .OrderBy(u => u.UploadDate)
            .ToList();
    }
}
