/*
 * A string property stored under the name document.name, whose DocumentName reads and writes the
 * underlying Value.
 */
namespace Velnelin.Core
{
    #region DocumentNameProperty
    public sealed class DocumentNameProperty : SimpleStringProperty, IDocumentNameProperty
    {
        #region Constructor
        /// <summary>
        /// Starts with an empty name rather than null.
        /// </summary>
        public DocumentNameProperty()
            : this("")
        {
        }

        public DocumentNameProperty(string name)
            : base("document.name", name)
        {
        }

        #endregion

        #region IDocumentNameProperty implementation
        public string DocumentName
        {
            get { return this.Value; }
            set { this.Value = value; }
        }
        #endregion
    }
    #endregion
}
