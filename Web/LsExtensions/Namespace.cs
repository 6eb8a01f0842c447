namespace LsExtensions
{
    // The namespace that 007's news widget imports; it holds none of the types it uses.
}
