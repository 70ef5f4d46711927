namespace Velnelin.Core
{
    /// <summary>
    /// The context a command runs in; the command processor passes none.
    /// </summary>
    public interface ICommandContext
    {
    }
}
