/*
 * Holds the name and storage path of an address book account; AddressBook reads Path to find the
 * database it loads, and Type always reports AddressBook.
 */
using System;

namespace Import.Thunderbird
{
	internal class AddressBookAccount : Import.IAccount
	{
		string name_, storage_path_;

		public AddressBookAccount(string name, string storage_path)
		{
			storage_path_ = storage_path;
			name_ = name;
		}

		public string Name
		{
			get
			{
				return name_;
			}
		}

		public AccountType Type
		{
			get
			{
				return AccountType.AddressBook;
			}
		}

		public string Path
		{
			get
			{
				return storage_path_;
			}
		}

	}
}
