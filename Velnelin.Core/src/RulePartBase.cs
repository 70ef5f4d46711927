/*
 * Base for rule parts: named items with a fixed Guid that declare which content directions and
 * content types they handle, can be copied as prototypes, and save and restore their own settings.
 * The supported content types live in a list that derived constructors fill through
 * AddSupportedContentType, and readers receive an array snapshot of it. A prototype requested
 * through the IPrototype interface is created by the abstract OnCreatePrototype. Kind, Serialize
 * and Deserialize are left for each concrete part to supply.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the basic functionality of a rule part defintion.
    /// </summary>
    public abstract class RulePartBase : UniqueNamedItemBase, IRulePart
    {
        /// <summary>
        /// Create a RulePart with the specified <see cref="Guid"/> and Name.
        /// </summary>
        /// <remarks>
        /// In your derived class use
        /// <code>
        ///  [RuleProviderMethod]
        ///  public YourClass CreateMessageToCondition()
        ///  {
        ///		return new YourClass( new System.Guid("your guid goes here"), "MessageToCondition");
        ///  }
        ///  </code>
        /// to get a unique id.
        /// </remarks>
        /// <param name="id"><see cref="Guid"/> to associate with this part.</param>
        /// <param name="name">Name of this rule part.</param>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        protected RulePartBase(Guid id, string name)
            : this(id, name, null)
        {
        }

        /// <summary>
        /// Create a RulePart with the specified <see cref="Guid"/>, Name and Description.
        ///  </summary>
        /// <remarks>
        /// In your derived class use
        /// <code>
        ///  [RuleProviderMethod]
        ///  public YourClass CreateMessageToCondition()
        ///  {
        ///		return new YourClass( new System.Guid("your guid goes here"), "MessageToCondition", "my description");
        ///  }
        ///  </code>
        /// to get a unique id.
        /// </remarks>
        /// <param name="id"><see cref="Guid"/> to associate with this part.</param>
        /// <param name="name">Name of this rule part.</param>
        /// <param name="description">Description of this rule part.</param>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        protected RulePartBase(Guid id, string name, string description)
            : base(id, name, description)
        {
            // The list exists before any derived constructor body runs, so derived constructors
            // can call AddSupportedContentType straight away. It starts empty, so a part that adds
            // nothing reports no supported types.
            supportedContentTypes_ = new List<IContentType>();
        }

        /// <summary>
        /// Ask what sort of <see cref="ContentDirection"/> this part
        /// supports.  This is typically overridden by concrete classes.
        /// </summary>
        /// <remarks>The default implementation of this method returns <see cref="ContentDirection.Both"/>.</remarks>
        /// <returns>
        /// The <see cref="ContentDirection"/> of this instance.
        /// </returns>
        /// <seealso cref="Velnelin.Core.ContentDirection"/>
        public virtual ContentDirection SupportedDirections
        {
            // A part that handles only one direction must override this; otherwise it reports
            // ContentDirection.Both.
            get { return ContentDirection.Both; }
        }

        /// <summary>
        /// Ask what sorts of content we handle.  This method returns an array
        /// of objects implementing <see cref="IContentType"/> that are used to 
        /// describe a given type of content in a rule.
        /// </summary>
        /// <seealso cref="Velnelin.Core.IContentType"/>
        /// <returns>
        /// A collection of <see cref="IContentType"/> representing
        /// what sorts of content this RulePart knows how to support.
        /// </returns>
        public virtual IContentType[] SupportedContentTypes
        {
            // ToArray builds a new array on each read, so callers can change the result without
            // affecting the part's own list.
            get { return supportedContentTypes_.ToArray(); }
        }

        /// <summary>
        /// Let concrete classes specify an <see cref="IContentType"/> that they can support.
        /// </summary>
        /// <param name="contentType">
        /// An object implementing <see cref="IContentType"/> 
        /// in order to add to our list of supported content types.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="contentType"/> is <see langword="null"/>.</exception>
        /// <seealso cref="Velnelin.Core.IContentType"/>
        protected void AddSupportedContentType(IContentType contentType)
        {
            // Null is rejected, but duplicates are not checked, so adding the same type twice
            // makes it appear twice in SupportedContentTypes.
            Utility.EnsureNotNull(contentType, "contentType");

            supportedContentTypes_.Add(contentType);
        }

        #region IPrototype Members
        /// <summary>
        /// Explicit interface implementation: callers holding only an IPrototype reach the
        /// protected OnCreatePrototype, which derived classes override to return a new instance of
        /// their own type.
        /// </summary>
        IPrototype IPrototype.CreatePrototype()
        {
            return OnCreatePrototype();
        }
        #endregion

        /// <summary>
        /// Ask what sort of <see cref="RulePartKind" /> this instance is.
        /// </summary>
        /// <seealso cref="Velnelin.Core.RulePartKind"/>
        public abstract RulePartKind Kind { get; }

        /// <summary>
        /// Your derived class must override this method to create a prototype instance of your rule.
        /// </summary>
        /// <remarks>
        /// In the case that your RulePart is a <see cref="IRuleCondition">condition</see>,
        /// and you want to leave this here for reasons of consistency, you should rename this
        /// method to OnCreateCondition and use the return type (instead of IPrototype).
        /// It would also be nice to override this method (OnCreatePrototype in this class)
        /// in your derived class, and then call OnCreateCondition() so that someone may still
        /// make calls to that method.
        /// </remarks>
        protected abstract IPrototype OnCreatePrototype();

        /// <summary>
        /// Restore your RulePart's private data from the passed-in IProperty.
        /// </summary>
        /// <remarks>This is peer to the Serialize method.</remarks>
        public abstract void Deserialize(IProperty state);

        /// <summary>
        /// Save your RulePart's private data.
        /// </summary>
        public abstract void Serialize(IProperty state);

        /// <summary>
        /// Implements a simple ToString() for this class.
        /// </summary>
        /// <returns>A string that describes this (IRulePart) instance.</returns>
        /// <remarks>This results in a verbose description of an IRulePart.</remarks>
        public override string ToString()
        {
            // Returns the description, not the name, so a part built without a description prints
            // as an empty string under the base Description.
            return Description;
        }

        /// <summary>
        /// Owned by this part; only AddSupportedContentType adds to it, and nothing here removes
        /// entries.
        /// </summary>
        List<IContentType> supportedContentTypes_;
    }
}
