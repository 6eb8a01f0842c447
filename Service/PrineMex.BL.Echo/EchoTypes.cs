using PrineMex.BL.Echo.Enums;

namespace PrineMex.BL.Echo
{
    /// <summary>The fields of an agent's request.</summary>
    public class RequestVariable
    {
        public RequestAction Action { get; set; }

        public Guid CompanyKey { get; set; }

        public Guid AssetKey { get; set; }

        public string ClientVersion { get; set; }

        public OperatingSystemFamily OperatingSystem { get; set; }

        public byte[] ScanFile { get; set; }
    }

    public enum RequestAction
    {
        Undefined,
        Invalid,
        GetConfig,
        ScanData,
        GetInstaller,
        GetStatus,
    }

    public enum RequestParam
    {
        Action,
        CompanyKey,
        AssetKey,
        ClientVersion,
        OperatingSystem,
    }

    public enum RequestFile
    {
        FileData,
    }

    /// <summary>The configuration that an agent gets.</summary>
    public class LsAgentConfig
    {
        public Guid AgentKey { get; set; }

        public Guid GroupKey { get; set; }

        public string ClientVersion { get; set; }
    }
}

namespace PrineMex.BL.Echo.Enums
{
    public enum OperatingSystemFamily
    {
        Windows,
        Linux,
        MacOs,
    }
}
