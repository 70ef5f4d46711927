/*
 * Context passed to content processors: stage, keyed state, progress and abort control, plugin
 * context, exceptions, hints, filters, and Add for handing in more content.
 */
using System;

namespace Velnelin.Core
{
    public interface IContentProcessorContext : ICopyable
    {
        /// <summary>
        /// Hides ICopyable.Copy with a typed return, so copies need no cast.
        /// </summary>
        new IContentProcessorContext Copy();
        IContentProcessorContext Identity { get; }

        ProcessingStage Stage { get; }
        IContextProcessorContextState State { get; }
        IContentProcessorProgress Progress { get; }
        IPluginContext PluginContext { get; }
        IExceptionCollection Exceptions { get;  }
        IContentProcessorHintCollection Hints { get;  }
        IContentProcessorFilterCollection Filters { get;  }

        void Add(IContent content);
    }
}
