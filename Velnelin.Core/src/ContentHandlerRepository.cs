/*
 * Keeps a list of content handler factories and asks them, in registration order, about a content
 * type. GetCommands merges the commands of every factory, and GetHandler returns the first
 * non-null handler. Both loops run over a copy of the list taken under its lock, so a factory
 * registered during a loop is not seen by that loop.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Holds the registered content handler factories and asks them for the commands and handlers of
    /// a content type.
    /// </summary>
    public sealed class ContentHandlerRepository : PluginBase, IContentHandlerRepository
    {
        public ContentHandlerRepository()
            : base(new Guid("{b5e19d3a-2f48-4c7e-91a6-0d8c4e7b3f12}"), "Content Handler Repository", "Content handlers by content type.")
        {
        }

        public void Register(IContentHandlerFactory factory)
        {
            // A null factory is rejected before the lock is taken, so the list never holds null.
            Utility.EnsureNotNull(factory, "factory");
            // Duplicates are not checked; a factory registered twice is asked twice and its
            // commands appear twice.
            lock (factories_)
                factories_.Add(factory);
        }

        public ICommandInfo[] GetCommands(IContentType contentType)
        {
            List<ICommandInfo> commands = new List<ICommandInfo>();
            // Commands are concatenated as returned, with no duplicate removal across factories.
            foreach (IContentHandlerFactory factory in Factories())
                commands.AddRange(factory.GetCommands(contentType));
            return commands.ToArray();
        }

        public IContentHandler GetHandler(IContentType contentType, ICommandInfo commandInfo)
        {
            foreach (IContentHandlerFactory factory in Factories())
            {
                // The first factory to answer non-null wins, so an earlier registration takes
                // priority over later ones.
                IContentHandler handler = factory.GetHandler(contentType, commandInfo);
                if (handler != null)
                    return handler;
            }
            // Reached when no factory handles the pair, including when none are registered.
            return null;
        }

        IContentHandlerFactory[] Factories()
        {
            // Callers iterate this copy without holding the lock while they call into the
            // factories.
            lock (factories_)
                return factories_.ToArray();
        }

        readonly List<IContentHandlerFactory> factories_ = new List<IContentHandlerFactory>();
    }
}
