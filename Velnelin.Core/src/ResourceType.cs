namespace Velnelin.Core
{
    /// <summary>
    /// Kind of a localizable resource, as named by <see cref="ResourceDescriptorAttribute"/>.
    /// </summary>
    public enum ResourceType
    {
        Text,
        Bitmap
    }
}
