/*
 * One installed MAPI library: the mail client that registered it and the path of its dll.
 */
namespace MAPILib
{
    /// <summary>
    /// A MAPI dll of an installed mail client.
    /// </summary>
    public sealed class MapiLibrary
    {
        private string name_;
        private string library_;

        internal MapiLibrary(string name, string library)
        {
            name_ = name;
            library_ = library;
        }

        /// <summary>
        /// The name the mail client registered under.
        /// </summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>
        /// The path of the MAPI dll.
        /// </summary>
        public string Library
        {
            get
            {
                return library_;
            }
        }
    }
}
