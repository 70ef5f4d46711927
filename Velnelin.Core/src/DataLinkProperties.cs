namespace Velnelin.Core {
    /// <summary>
    /// Provides a holder class for DataLinkProperties.
    /// </summary>
    ///
    public sealed class DataLinkProperties {
        /// <summary>
        /// Holds property name constants only. It cannot be instantiated.
        /// </summary>
        private DataLinkProperties() {
        }

        public const string Name = "datalink.name";
        public const string DateCreated = "datalink.date.created";
        public const string Uri = "datalink.uri";

    }
}
