/*
 * Event data that carries one content processor, which is checked for null when constructed and
 * then exposed read-only.
 */
using System;

namespace Velnelin.Core {
  public class ContentProcessingEventArgs : EventArgs {
    private IContentProcessor processor_;
    public ContentProcessingEventArgs(IContentProcessor processor) {
      Utility.EnsureNotNull(processor, "processor");
      processor_ = processor;
    }
    
    public IContentProcessor ContentProcessor {
      get { return processor_; }
    }
  }
}
