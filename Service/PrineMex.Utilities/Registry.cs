namespace PrineMex.Utilities;

/// <summary>The registry hives as StdRegProv's hDefKey takes them.</summary>
public enum RegHive : uint
{
    HKEY_CLASSES_ROOT = 0x80000000,
    HKEY_CURRENT_USER = 0x80000001,
    HKEY_LOCAL_MACHINE = 0x80000002,
    KeyLocalMachine = HKEY_LOCAL_MACHINE,
    HKEY_USERS = 0x80000003,
    HKEY_CURRENT_CONFIG = 0x80000005,
}

public static class Regconvertor
{
    /// <summary>The hive of a root key name as the configuration stores it (e.g. "HKEY_LOCAL_MACHINE" or "HKLM").</summary>
    public static RegHive ConvertRoot(string rootKey) => (rootKey ?? string.Empty).Trim().ToUpperInvariant() switch
    {
        "HKEY_CLASSES_ROOT" or "HKCR" => RegHive.HKEY_CLASSES_ROOT,
        "HKEY_CURRENT_USER" or "HKCU" => RegHive.HKEY_CURRENT_USER,
        "HKEY_USERS" or "HKU" => RegHive.HKEY_USERS,
        "HKEY_CURRENT_CONFIG" or "HKCC" => RegHive.HKEY_CURRENT_CONFIG,
        _ => RegHive.HKEY_LOCAL_MACHINE,
    };
}
