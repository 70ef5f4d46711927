/*
 * Defines a base mail server holding an address, a port, an SSL flag and an authentication object,
 * plus list types for account and authentication descriptions. The authentication object is
 * created lazily by the derived class on first read, unless one was assigned first. Serialize
 * writes the address, port, SSL flag and an auth-info property. Deserialize reads the same names
 * back and rebuilds authentication through CreateAuthentication, then loads that object's own
 * nested properties.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
public class TransportAccountDescriptions : List<ITransportAccountDescription>, ITransportAccountDescriptions
{
}

public abstract class MailServerBase : IMailServer
{
	public MailServerBase()
	{
		address_ = "";
		authInfo_ = null; // ref CreateAuthenticationInfo() for more info.
		port_ = 0;
		useSSL_ = false;
	}
	
	#region - IMailServer members -

	public string Address
	{
		get { return address_; }
		
		set { address_ = value; }
	}
	
	public int Port
	{
		get { return port_; }
		
		set { port_ = value; }
	}
	
	public bool UseSSL
	{
		get { return useSSL_; }
		
		set { useSSL_ = value; }
	}
	

	IServerAuthentication 
	ITransportServer.AuthenticationInfo
	{
		get 
		{
			// Double-checked lazy creation: the flag is tested again under the lock so
			// CreateAuthenticationInfo runs once. The flag, not a null test, marks completion, so
			// a null result or an assigned null is kept.
			if (!authInfoInited_)
			{
				lock (this)
				{
					if (!authInfoInited_)
					{
						authInfo_ = CreateAuthenticationInfo();
						authInfoInited_ = true;
					}
				}
			}
			
			return authInfo_;
		}

		set 
		{
			lock (this)
			{
				authInfo_ = value;
				// Marking it initialised stops a later read from replacing the assigned value,
				// including null, with CreateAuthenticationInfo's result.
				authInfoInited_ = true;
			}
		}
	}
	

	#endregion

	#region - IPropertySerializable members -
	
	public virtual void Deserialize(IPropertyCollection collection)
	{
		// A null collection leaves all settings unchanged.
		if (collection == null)
			return;
		
		Address = (string)collection[AddressProperty].Values[0];
		Port = (int)collection[PortProperty].Values[0];
		UseSSL = (bool)collection[UseSSLProperty].Values[0];
		
		// authentication info
		object id = collection[AuthInfoProperty].Values[0];
		if (id != null)
		{
			((ITransportServer)this).AuthenticationInfo = CreateAuthentication((Guid)id);
			if (authInfo_ != null)
			{
				((ITransportServer)this).AuthenticationInfo.Deserialize(
					(IPropertyCollection)collection[AuthInfoProperty].Values[1]);
			}
		}
		else
			((ITransportServer)this).AuthenticationInfo = null;
	}
	
	public virtual IPropertyCollection Serialize()
	{
		PropertyCollection collection = new PropertyCollection();

		collection.Add(new Property(AddressProperty, Address));
		collection.Add(new Property(PortProperty, Port));
		collection.Add(new Property(UseSSLProperty, UseSSL));

		// the auth-info property contains: [ authinfo-guid, authinfo-propcollection  ]

		Property authInfoProperty = new Property(AuthInfoProperty);
		// Reading through the interface triggers lazy creation, so a server that was never given
		// auth info still serializes whatever CreateAuthenticationInfo returns.
		IServerAuthentication authInfo = ((ITransportServer)this).AuthenticationInfo;
		if (authInfo == null)
		{
			authInfoProperty.Values.Add(null);
		}
		else
		{
			authInfoProperty.Values.Add(authInfo.Id);
			authInfoProperty.Values.Add(authInfo != null ? authInfo.Serialize() : null);
		}

		collection.Add(authInfoProperty);
		
		return collection;
	}

	#region - Private/protected members -
	
	private readonly string AddressProperty = "address";
	private readonly string PortProperty = "port";
	private readonly string AuthInfoProperty = "authinfo";
	private readonly string UseSSLProperty = "usessl";
	
	#endregion

	#endregion
	#region - IAuthenticationProvider members -

	public abstract IAuthenticationDescriptions Authentications { get; }
	public abstract IServerAuthentication CreateAuthentication(Guid authId);
	#endregion
	
	#region - Private/protected members -

	protected abstract IServerAuthentication CreateAuthenticationInfo();

	private string address_;
	private int port_;
	private bool useSSL_;

	protected IServerAuthentication authInfo_;
	private bool authInfoInited_;

	#endregion
}

public class AuthenticationDescriptions : List<IAuthenticationDescription>, IAuthenticationDescriptions
{
}

} // Velnelin.Core
