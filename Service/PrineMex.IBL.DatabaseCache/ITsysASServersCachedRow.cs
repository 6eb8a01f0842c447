namespace PrineMex.IBL.DatabaseCache;

/// <summary>This scanning server's settings (its row of tsysASServers).</summary>
public partial interface ITsysASServersCachedRow
{
    string Servername { get; }

    bool EnableAssetRecognition { get; }
}
