/*
 * A typed collection of IDocument items exposed as IDocumentCollection, adding no members.
 */
#region Using Directives
using Classifier.Interop;
using Velnelin.Core.Configuration;
using Velnelin.Core.Messages;
#endregion

namespace Velnelin.Core
{
  #region DocumentCollection Class
  public sealed class DocumentCollection : TypedDataItemCollection<IDocument>, IDocumentCollection
  {
  }
  #endregion
}
