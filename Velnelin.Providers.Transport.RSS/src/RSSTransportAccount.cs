namespace Velnelin.Providers.Transport.RSS 
{
	/// <summary>
	/// Specialized transport account using the RSS protocol.
	/// </summary>
	internal class RSSTransportAccount : Velnelin.Core.TransportAccountBase, Velnelin.Core.IRSSTransportAccount
	{
		private const string ServerProperty = "server";
		private string serverAddress_;

		public RSSTransportAccount()
		{
			serverAddress_ = "";
		}

		#region IRSSTransportAccount Members

		/// <summary>
		/// Gets or sets the server.
		/// </summary>
		/// <value>The server.</value>
		public string Server
		{
			get
			{
				return serverAddress_;
			}
			set
			{
				serverAddress_ = value;
			}
		}

		#endregion

		#region Velnelin.Core.TransportAccountBase Members

		///<summary>
		/// Clones the transport account.
		///</summary>
		///<returns>A identical but independent copy of the object.</returns>
		public override Velnelin.Core.ITransportAccount Clone()
		{
			RSSTransportAccount newAccount = new RSSTransportAccount();
			Velnelin.Core.IPropertyCollection c = Serialize();
			newAccount.Deserialize(c);
			return newAccount;
		}

		///<summary>
		/// Deserializes the object from the specified collection.
		///</summary>
		///<param name="collection">Serialized data describing the transport account.</param>
		public override void Deserialize(Velnelin.Core.IPropertyCollection collection)
		{
			base.Deserialize (collection);

			Velnelin.Core.IPropertyCollection col = (Velnelin.Core.IPropertyCollection) collection[base.Description.AccountTypeId.ToString()].Values[0];
			if (col != null)
			{
				serverAddress_ = (string) col[ServerProperty].Values[0];
			}
		}

		///<summary>
		/// Serializes the object.
		///</summary>
		///<returns>A PropertyCollection object with information describing the
		/// transport account.</returns>
		public override Velnelin.Core.IPropertyCollection Serialize()
		{
			Velnelin.Core.IPropertyCollection c = base.Serialize ();
			Velnelin.Core.PropertyCollection col = new Velnelin.Core.PropertyCollection();
			col.Add(new Velnelin.Core.Property(RSSTransportAccount.ServerProperty, serverAddress_));
			c.Add(new Velnelin.Core.Property(base.Description.AccountTypeId.ToString(), col));
			return c;
		}

		/// <summary>
		/// Creates the transport account description.
		/// </summary>
		/// <returns></returns>
		protected override Velnelin.Core.ITransportAccountDescription CreateDescription()
		{
			return new RSSAccountDescription();
		}

		#endregion
	}

	/// <summary>
	/// Specialized transport account description using the RSS protocol.
	/// </summary>
	internal class RSSAccountDescription : Velnelin.Core.TransportAccountDescription
	{
		protected override System.Guid DoGetId()
		{
			return Velnelin.Core.TransportAccountId.RSS;
		}

		protected override string DoGetDescription()
		{
			return "RSS Feed Account";
		}

		#region IPropertySerializableMembers

		public override void Deserialize(Velnelin.Core.IPropertyCollection collection)
		{
			// NO MEMBERS
		}

		public override Velnelin.Core.IPropertyCollection Serialize()
		{
			// NO MEMBERS
			return null;
		}

		#endregion
	}
}
