namespace Velnelin.Core
{
    /// <summary>
    /// A system mutex for folders; mostly to ensure additions are done atomically
    /// </summary>
    public interface IFolderMutex
    {
        /// <summary>
        /// Start enumeration
        /// </summary>
        void BeginEnumeration();

        /// <summary>
        /// End enumeration
        /// </summary>
        void EndEnumeration();

        /// <summary>
        /// Begin an update (add items to the folder collection)
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// End update
        /// </summary>
        void EndUpdate();
    }
}
