namespace PrineMex.Domain.WindowsCluster;

public class WindowsCluster
{
    public int Id { get; set; }

    public string Name { get; set; }
}

public class WindowsClusterNode
{
    public int Id { get; set; }

    public int WindowsClusterId { get; set; }

    public int? AssetId { get; set; }
}
