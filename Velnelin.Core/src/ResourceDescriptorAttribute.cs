namespace Velnelin.Core
{
    using System;

    /// <summary>
    /// Used to describe a resource type (bitmap, text, ...).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=false, Inherited=false)]
    public class ResourceDescriptorAttribute : Attribute
    {
        /// <summary>
        /// Creates a new resource descriptor.
        /// </summary>
        /// <param name="resourceType">The type of the resource</param>
        /// <param name="associatedResourceKeys">Any associated resources</param>
        public ResourceDescriptorAttribute(ResourceType resourceType, params string[] associatedResourceKeys)
        {
            // Keeps the array as given; with no keys passed it is empty, not null.
            this.associatedResourceKeys = associatedResourceKeys;
            this.resourceType = resourceType;
        }

        /// <summary>
        /// The resource type.
        /// </summary>
        public ResourceType ResourceType
        {
            get { return this.resourceType; }
        }

        /// <summary>
        /// Any resource keys that are associated to a given resource.
        /// </summary>
        public string[] AssociatedResourceKeys
        {
            get { return this.associatedResourceKeys; }
        }

        /// <summary>
        /// Both fields are set once in the constructor and are only read afterwards.
        /// </summary>
        private ResourceType resourceType;
        private string[] associatedResourceKeys;
    }
}
