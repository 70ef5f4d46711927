namespace Velnelin.Core
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// Collection of ICommands.
    /// </summary>
    public class CommandCollection : TypedCollection<ICommand>, ICommandCollection
    {
        /// <summary>
        /// A typed collection of commands with no extra behavior.
        /// </summary>
        public CommandCollection() { }
    }
}//namespace Velnelin.Core
