/*
 * A property named message.headers whose values are exposed as a header collection.
 */
namespace Velnelin.Core
{
  #region MessageHeaders Class
  /// <summary>
  /// Message headers property
  /// </summary>
  public sealed class MessageHeadersProperty : Property, IMessageHeadersProperty
  {
    #region default Constructor
    public MessageHeadersProperty()
      : base("message.headers")
    {
    }
    #endregion

    #region IMessageHeadersProperty Implementation
    /// <summary>
    /// Gets all headers 
    /// </summary>
    public IMessageHeaderCollection Headers
    {
      get
      {
        // Built once, on first access, over this property's Values; if Values is not a
        // PropertyValues, the as cast hands the wrapper null.
        if (headers_ == null)
          headers_ = new MessageHeaderCollectionWrapper(this.Values as PropertyValues);
        return headers_;
      }
    }
    #endregion

    #region Private Data Members
    private MessageHeaderCollectionWrapper headers_;
    #endregion
  }
  #endregion
}
