namespace PrineMex.Domain.SQL_Server;

/// <summary>A SQL Server instance found on a scanned computer (tblSqlServers), with its cluster, databases and services.</summary>
public class SqlServer
{
    public int Id { get; set; }

    public int AssetId { get; set; }

    public string Name { get; set; }

    public string DisplayVersion { get; set; }

    public string Version { get; set; }

    public string Edition { get; set; }

    public int SpLevel { get; set; }

    public SqlServerCluster Cluster { get; set; }

    public List<SqlServerDatabase> Databases { get; set; } = new();

    public List<SqlServerService> Services { get; set; } = new();
}

public class SqlServerCluster
{
    public string Name { get; set; }

    public List<SqlServerClusterNode> ClusterNodes { get; set; } = new();
}

public class SqlServerClusterNode
{
    public string Name { get; set; }
}

public class SqlServerDatabase
{
    public string Name { get; set; }

    public string RecoveryModel { get; set; }

    public string Size { get; set; }
}

public class SqlServerService
{
    public string Name { get; set; }

    public string State { get; set; }
}
