namespace LS.DatabaseEntities
{
    // The namespace that 007's widgets import; it holds none of the types they use.
}
