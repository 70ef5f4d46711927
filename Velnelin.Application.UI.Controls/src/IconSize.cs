namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Icon size asked of <see cref="IconHelper"/>. The values are the shell's own size flags
    /// (large 0, small 1), which IconFromExtensionShell ORs into its request.
    /// </summary>
    public enum IconSize
    {
        Large = 0,
        Small = 1
    }
}
