namespace PrineMex.BL.DatabaseCache;

/// <summary>A file whose version is scanned on every Windows asset (tsysFiles).</summary>
public class TsysFilesCachedRow
{
    public string Path { get; set; }
}

/// <summary>A registry value that is scanned on every Windows asset (tsysRegistry).</summary>
public class TsysRegistryCachedRow
{
    public string RootKey { get; set; }

    public string Path { get; set; }

    public string Value { get; set; }
}

/// <summary>A licence key read from the registry (tsysSerials): Value names the registry value, SerialID its encoding.</summary>
public class TsysSerialsCachedRow
{
    public string Id { get; set; }

    public string RegKey { get; set; }

    public string Value { get; set; }

    public int SerialID { get; set; }

    public bool Variations { get; set; }
}

/// <summary>A domain that this server knows by its full and its NetBIOS name (tsysASDomains).</summary>
public class TsysAsDomainsCachedRow
{
    public string Domain { get; set; }

    public string NetBiosName { get; set; }
}

/// <summary>An IP address that is never scanned (tsysIPExclude).</summary>
public class TsysIPExcludeCachedRow
{
    public int Id { get; set; }

    public string IP { get; set; }
}
