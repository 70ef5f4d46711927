/*
 * Writes a contact's parts (personal info, phones, addresses, email, IM and web links) through
 * named stored procedures, deletes a contact together with its parts, saves a contact collection,
 * and wraps message search in a shell busy flag. Every command is built by BuildProcedure on the
 * caller's transaction, disposed after it runs, and never commits anything here. Insert methods
 * rely only on the shared insertion helper, which receives both the part and its owning contact.
 * Update methods add the shared update parameters first and then each part-specific field.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Messages;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Persistence.SQLCompact
{
	public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
	{
		/// <summary>
		/// Uses AddParamsForContactPartUpdate rather than the Ex variant the other update methods
		/// use, then sends name fields capped to fixed widths, the image as a size plus raw bytes,
		/// and notes capped at 1000 characters.
		/// </summary>
		private void UpdateContactPersonalInfo(IPersonalInfo pi, IPersistenceTransaction txn)
		{
			IDbCommand qry = BuildProcedure(txn, "ContactPersonalInfoUpdate");

			try
			{
				AddParamsForContactPartUpdate(qry, pi);

				// Each cap goes through Trim: a 300-character FileNameAs is sent as its first 255
				// characters, while a null title is passed on as null.
				AddParam(qry, "argFileAs", Trim(pi.FileNameAs, 255));
				AddParam(qry, "argTitle", Trim(pi.Title, 15));
				AddParam(qry, "argFirst", Trim(pi.FirstName, 25));
				AddParam(qry, "argMiddle", Trim(pi.MiddleName, 25));
				AddParam(qry, "argLast", Trim(pi.LastName, 25));
				AddParam(qry, "argSuffix", Trim(pi.Suffix, 15));

				// The size parameter reads imageData.Length directly, so the byte array returned
				// here is dereferenced before the command runs.
				byte[] imageData = GetImageData(pi.Image);

				AddParam(qry, "argImageSize", imageData.Length);
				AddParamNonTyped(qry, "argImageData", imageData);
				
				string notes = pi.Notes;

				// Unlike Trim, a null note is turned into an empty string rather than passed on as
				// null, and a 1500-character note is cut to its first 1000 characters.
				if(notes == null)
				{
					notes = String.Empty;
				}
				else if(notes.Length > 1000)
				{
					notes = notes.Substring(0, 1000);
				}

				AddParam(qry, "argNotes", notes);

				qry.ExecuteNonQuery();
			}
			finally
			{
				// BuildProcedure runs before the try, so this disposal only covers failures while
				// adding parameters or executing.
				if(qry != null)
					qry.Dispose();
			}
		}
		
		/// <summary>
		/// Cuts a string to at most maxLen characters: "Bob" with maxLen 25 gives Math.Min(3, 25) =
		/// 3 and stays whole, while a 30-character name with maxLen 25 keeps its first 25. Null and
		/// empty strings are returned unchanged.
		/// </summary>
		private string Trim(string str, int maxLen)
		{
			if(String.IsNullOrEmpty(str))
			{
				return str;
			}
			
			return str.Substring(0, Math.Min(str.Length, maxLen));
		}

		private void AddContactPhone(Contact contact, IPhone phone, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactPhoneInsert"))
			{
				// Insertions send no part-specific fields here; the shared helper gets the phone
				// and its owning contact.
				AddParamsForContactPartInsertionEx(qry, phone, contact);

				qry.ExecuteNonQuery();
			}
		}
		
		private void UpdateContactPhone(IPhone phone, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactPhoneUpdate"))
			{
				// Updates identify the part without the contact, so the shared update parameters
				// must be added before the part's own fields.
				AddParamsForContactPartUpdateEx(qry, phone);

				// Flag enums are stored as their integer value.
				AddParam(qry, "argFlags", (int) phone.PhoneFlags);
				AddParam(qry, "argNumber", phone.Number);
				AddParam(qry, "argDisplay", phone.DisplayName);

				qry.ExecuteNonQuery();
			}
		}
		
		private void AddContactAddress(Contact contact, IAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactAddressInsert"))
			{
				AddParamsForContactPartInsertionEx(qry, address, contact);

				qry.ExecuteNonQuery();
			}
		}

		private void UpdateContactAddress(IAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactAddressUpdate"))
			{
				AddParamsForContactPartUpdateEx(qry, address);

				AddParam(qry, "argFlags", (int) address.AddressFlags);
				AddParam(qry, "argStreet", address.Street);
				AddParam(qry, "argCity", address.City);
				AddParam(qry, "argState", address.State);
				AddParam(qry, "argZip", address.Zip);
				AddParam(qry, "argCountry", address.Country);

				qry.ExecuteNonQuery();
			}
		}
		
		private void AddContactEmail(Contact contact, IEmailAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactEmailInsert"))
			{
				AddParamsForContactPartInsertionEx(qry, address, contact);

				qry.ExecuteNonQuery();
			}
		}
		
		private void UpdateContactEmail(IEmailAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactEmailUpdate"))
			{
				AddParamsForContactPartUpdateEx(qry, address);

				// The send format enum is stored as its integer value.
				AddParam(qry, "argSendFormat", (int) address.SendFormat);
				AddParam(qry, "argEmail", address.EmailAddress);
				AddParam(qry, "argDisplay", address.DisplayName);

				qry.ExecuteNonQuery();
			}
		}
		
		private void AddContactIm(Contact contact, IImAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactImInsert"))
			{
				AddParamsForContactPartInsertionEx(qry, address, contact);

				qry.ExecuteNonQuery();
			}
		}
		
		private void UpdateContactIm(IImAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactImUpdate"))
			{
				AddParamsForContactPartUpdateEx(qry, address);

				// The IM kind enum is stored as an integer, and the address Id goes into the
				// connect-id column.
				AddParam(qry, "argKind", (int) address.Kind);
				AddParam(qry, "argConnectId", address.Id);
				AddParam(qry, "argDisplay", address.DisplayName);

				qry.ExecuteNonQuery();
			}
		}
		
		private void AddContactLink(Contact contact, IWebAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactLinkInsert"))
			{

				AddParamsForContactPartInsertionEx(qry, address, contact);

				qry.ExecuteNonQuery();
			}
		}
		
		private void UpdateContactLink(IWebAddress address, IPersistenceTransaction txn)
		{
			using(IDbCommand qry = BuildProcedure(txn, "ContactLinkUpdate"))
			{
				AddParamsForContactPartUpdateEx(qry, address);

				// The link kind enum is stored as its integer value.
				AddParam(qry, "argKind", (int) address.Kind);
				AddParam(qry, "argUrl", address.Url);
				AddParam(qry, "argDisplay", address.DisplayName);

				qry.ExecuteNonQuery();
			}
		}
				
		/// <summary>
		/// Saves collections of contacts
		/// </summary>
		/// <param name="owner">Owner of the collection</param>
		/// <param name="contacts">Contacts to commit to storage</param>
		/// <param name="transaction">Transaction to support this action</param>
		private void SaveContactsImpl(IUser owner,IContactCollection contacts,IPersistenceTransaction transaction)
		{

			// Contacts are saved one at a time on the same transaction; an exception from any save
			// leaves the loop, so later contacts in the collection are not saved.
			foreach(IContact contact in Utility.Enumerate<IContact>((IEnumerable<IContact>) contacts))
			{
				SaveContactImpl(owner, contact, transaction);
			}
		}
		
		/// <summary>
		/// Deletes a contact from the contact database
		/// </summary>
		/// <param name="owner">Owner of the contact</param>
		/// <param name="contact">Contact to delete</param>
		/// <param name="transaction">Transaction to support this action</param>
		private void DeleteContactImpl(IUser owner, IContact contact, IPersistenceTransaction transaction)
		{
            // Each part table is cleared before "ContactDelete" removes the contact row itself, so
            // the contact row always goes last. Each step logs and rethrows its failure, so a failed
            // part deletion stops the later steps.
            ExecuteContactRelatedQuery(contact, transaction, "ContactDeleteAddresses");
            ExecuteContactRelatedQuery(contact, transaction, "ContactDeleteEmails");
            ExecuteContactRelatedQuery(contact, transaction, "ContactDeleteIMs");
            ExecuteContactRelatedQuery(contact, transaction, "ContactDeleteLinks");
            ExecuteContactRelatedQuery(contact, transaction, "ContactDeletePhones");
            ExecuteContactRelatedQuery(contact, transaction, "ContactDeletePersonalInfo");
            ExecuteContactRelatedQuery(contact, transaction, "ContactDelete");
		}

		/// <summary>
		/// Runs one stored procedure keyed only by the contact's DataId. An exception from the
		/// execution is logged and rethrown to the caller.
		/// </summary>
		private void ExecuteContactRelatedQuery(IContact contact, IPersistenceTransaction transaction, string queryName)
		{
			using(IDbCommand qry = BuildProcedure(transaction, queryName))
			{
				// The contact's DataId is the only parameter, so every procedure run through here
				// must be keyed by contact id alone.
				AddParam(qry, "argContactId", contact.DataId);

                try
				{
					qry.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					// The full exception text is logged, and the bare throw rethrows the same
					// exception with its original stack trace.
					BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
					throw;
				}
			}
		}
		
		/// <summary>
		/// Search for messages
		/// </summary>
		/// <param name="owner">The person we're doing the search for (usually the current user)</param>
		/// <param name="search">Search to run</param>
		/// <param name="transaction">Transaction</param>
		/// <returns>Collection of messages (if any)</returns>
		private IMessageCollection SearchMessagesImpl(IUser owner, ISearch search, IPersistenceTransaction transaction)
		{
			IShellShim shell = this.Context.Shell;
			
			// The shell is marked busy before the search starts, and the finally block clears the
			// flag whether the search returns or throws.
			shell.OperationInProgress = true;

			try
			{
				return SearchMessagesImplEx(owner, search, transaction);
			}
			finally
			{
				shell.OperationInProgress = false;
			}
		}
	}
}
