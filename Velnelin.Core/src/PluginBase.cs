using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Base class for all plugin implementations. Loading/Initializing plugins follows this convention:
	/// <list type="number">
	/// <item><description>User invokes <see cref="Initialize(IPluginContext)"/> for the plugin.</description></item>
	/// <item><description>Plugin implementation invokes <see cref="Initialize()"/> only once.</description></item>
	/// </list>
	/// </summary>
	public abstract class PluginBase : IVersionedPlugin
	{
		private bool initialized_;
		private Guid id_;
		private string name_;
		private string description_;
		private Version version_;
		private IPluginContext context_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">Item identifier</param>
		/// <param name="name">Item name</param>
		protected PluginBase( Guid id, string name )
			: this( id, name, String.Empty )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">Item identifier</param>
		/// <param name="name">Item name</param>
		/// <param name="description">Item descriptin</param>
		protected PluginBase( Guid id, string name, string description )
		{
			this.id_ = id;
			this.name_ = Utility.NotNull( name, "name" );
			// A null description becomes empty, so Description never returns null.
			this.description_ = ( description != null ? description : "" );
			// Every plugin reports version 1.0 unless Version is overridden.
			this.version_ = new System.Version( 1, 0 );
		}

		/// <summary>
		/// Gets a <see cref="Guid"/> that identifies this service uniquely.
		/// </summary>
		public Guid Id
		{
			get { return this.id_; }
		}

		/// <summary>
		/// Gets or sets an item name
		/// </summary>
		public string Name
		{
			get { return this.name_; }
			set { this.name_ = Utility.NotNull( value, "name" ); }
		}

		/// <summary>
		/// Gets the description for this item
		/// </summary>
		public string Description
		{
			get
			{
				if( this.description_ == null )
					return String.Empty;

				return this.description_;
			}
		}

		/// <summary>
		/// Gets the current version of this service.
		/// </summary>
		public virtual System.Version Version
		{
			get { return this.version_; }
		}
	
		/// <summary>
		/// The standard method to initialize a plugin.
		/// </summary>
		/// <param name="context">Context to initialize plugin.</param>
		public void Initialize( IPluginContext context )
		{
			// The context is stored before the derived Initialize runs, so overrides may use
			// Context; Initialized turns true only after it returns, and stays false if it throws.
			this.context_ = Utility.NotNull( context, "context" );
			this.Initialize();
			this.initialized_ = true;
		}

		/// <summary>
		/// Derived classes should check if they are initialized using <see cref="Initialized"/>.
		/// </summary>
		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// Indicates whether <see cref="Initialize(IPluginContext)"/> has been invoked for this plugin or not.
		/// See convention in class description.
		/// </summary>
		public bool Initialized
		{
			get { return this.initialized_; }
		}

		/// <summary>
		/// Gets the context associated with this plugin
		/// </summary>
		protected IPluginContext Context
		{
			get { return this.context_; }
		}
	}
}
