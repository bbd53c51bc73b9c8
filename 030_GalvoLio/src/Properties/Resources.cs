namespace GalvoLio.Properties
{
    /// <summary>The library's resources; it holds none.</summary>
    internal static class Resources
    {
    }
}
