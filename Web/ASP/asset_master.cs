namespace ASP
{
    /// <summary>
    /// The compiled class of ~/asset.master that 024 and 036 type their Master as. The markup
    /// (Web/Site/asset.master) inherits it under its own ClassName, so both names stay one master.
    /// </summary>
    public class asset_master : global::assetmaster
    {
    }
}
