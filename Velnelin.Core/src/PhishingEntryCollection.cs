/*
 * A sealed phishing-entry collection built on ReadOnlyCollectionImpl; the second constructor
 * passes an initial capacity through to it.
 */
namespace Velnelin.Core
{
  /// <summary>
  /// Implements <see cref="IPhishingEntryCollection"/>.
  /// </summary>
  public sealed class PhishingEntryCollection
    : ReadOnlyCollectionImpl<IPhishingEntry>,
      IPhishingEntryCollection
  {
    public PhishingEntryCollection() {
    }
    public PhishingEntryCollection(int capacity) : base(capacity) {
    }
  }
}
