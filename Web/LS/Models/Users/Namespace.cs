namespace LS.Models.Users
{
    // The namespace that 028 assets.aspx.cs imports; it holds none of the types that page uses.
}
