/*
 * Holds two web-link cache settings: whether cached pages are purged and after how long. The
 * values are fixed at construction but can be replaced by Deserialize. The parameterless
 * constructor supplies the defaults, which are purge on and 30 days.
 */
using System;

namespace Velnelin.Core.Configuration {
	public sealed class WebLinksCacheSettings {
		private const bool DefaultPurgeCachedPages = true;
		private static readonly TimeSpan DefaultPurgeTimeout = TimeSpan.FromDays( 30 );

		public WebLinksCacheSettings( bool purgeCachedPages, TimeSpan purgeTimeout ) {
			this.purgeCachedPages_ = purgeCachedPages;
			this.purgeTimeout_ = purgeTimeout;
		}

		public WebLinksCacheSettings() : this( DefaultPurgeCachedPages, DefaultPurgeTimeout ) {
		}

		public bool PurgeCachedPages {
			get { return this.purgeCachedPages_; }
		}

		public TimeSpan PurgeTimeout {
			get { return this.purgeTimeout_; }
		}

		/// <summary>
		/// The timeout is stored as a tick count, so the 30-day default is written as
		/// 25,920,000,000,000.
		/// </summary>
		public void Serialize( IPropertyCollection state ) {
			state.Add( new Property( "PurgeCachedPages", purgeCachedPages_ ) );
			state.Add( new Property( "PurgeTimeout", purgeTimeout_.Ticks ) );
		}

		public void Deserialize( IPropertyCollection state ) {
			this.purgeCachedPages_ = (bool) state["PurgeCachedPages"].Values[0];
			// Rebuilds the timeout from the stored tick count, which reverses the conversion in
			// Serialize.
			this.purgeTimeout_ = new TimeSpan( (long) state["PurgeTimeout"].Values[0] );
		}

		private bool purgeCachedPages_;
		private TimeSpan purgeTimeout_;
	}
}
