using PrineMex.Utilities;

namespace PrineMex.Domain.Registry;

/// <summary>Registry values that every Windows scan reads.</summary>
public static class RegistryValues
{
    public static readonly RegistryValue WinDir = new(RegHive.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");

    public static readonly RegistryValue SystemRoot = new(RegHive.HKEY_LOCAL_MACHINE, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
}

public record RegistryValue(RegHive RegHive, string Key, string Value);
