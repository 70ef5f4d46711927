/*
 * Searches contacts. Its template offers the name, e-mail address and company of a contact. The
 * contacts are loaded through the contact data provider and each string condition is matched in
 * memory (the persistence provider has no contact search of its own). A search without conditions
 * finds every contact, as the Contacts search does.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	/// <summary>
	/// The contact fields a contact search can test.
	/// </summary>
	public static class ContactSearchFields
	{
		public static readonly ISearchField Name = new StringSearchField("ContactName");
		public static readonly ISearchField EmailAddress = new StringSearchField("ContactEmailAddress");
		public static readonly ISearchField Company = new StringSearchField("ContactCompany");
	}

	public sealed class ContactSearchProvider : SearchProviderBase
	{
		public ContactSearchProvider()
			: base(new Guid("{0c5a7e14-9b3d-4f62-8e1a-7d4f2b6c9a53}"), "ContactSearchProvider", "Searches contacts")
		{
			AddSupportedType(typeof(IContact));

			template_ = new SearchTemplate(this, TemplateId, typeof(IContact), "Contacts",
				"New contact search", "Finds contacts by name, e-mail address or company");
			template_.AddCondition("{5e2b9c71-0a4d-4c8e-b3f6-1d7a9e2c4b01}", ContactSearchFields.Name, "Name", true);
			template_.AddCondition("{5e2b9c71-0a4d-4c8e-b3f6-1d7a9e2c4b02}", ContactSearchFields.EmailAddress, "E-mail address", true);
			template_.AddCondition("{5e2b9c71-0a4d-4c8e-b3f6-1d7a9e2c4b03}", ContactSearchFields.Company, "Company", true);
		}

		public override ISearchTemplate GetTemplate(Type type)
		{
			return (type == typeof(IContact)) ? template_ : null;
		}

		public override ISearchTemplate GetTemplate(Guid id)
		{
			return (id == TemplateId) ? template_ : null;
		}

		/// <summary>
		/// The contacts the search finds, as an IContactCollection. With MatchAll a contact must
		/// meet every condition, otherwise one.
		/// </summary>
		public override ISearchResult Execute(ISearch search)
		{
			Utility.EnsureNotNull(search, "search");

			List<StringSearchConditionData> conditions = new List<StringSearchConditionData>();
			foreach (ISearchConditionData data in search.Data.Values)
			{
				StringSearchConditionData text = data as StringSearchConditionData;
				if (text != null && text.Options.Type != MatchType.Invalid)
				{
					conditions.Add(text);
				}
			}
			bool matchAll = (search.SearchFlags & SearchFlags.MatchAll) != 0;

			IContactDataProvider contacts = Context.GetDataProviderFor<IContactDataProvider>(typeof(IContact));
			ContactCollection found = new ContactCollection();
			foreach (IContact contact in Utility.Enumerate<IContact>(contacts.Load(new DataFilter())))
			{
				if (conditions.Count == 0 || Matches(contact, conditions, matchAll))
				{
					found.Add(contact);
				}
			}
			return new SearchResult(search, found);
		}

		private static bool Matches(IContact contact, List<StringSearchConditionData> conditions, bool matchAll)
		{
			foreach (StringSearchConditionData condition in conditions)
			{
				bool match = false;
				foreach (string value in GetValues(contact, condition.Condition.Field))
				{
					if (Matches(value, condition))
					{
						match = true;
						break;
					}
				}
				if (match != matchAll)
				{
					return match;
				}
			}
			return matchAll;
		}

		/// <summary>
		/// The texts of the contact that a condition on the field looks at.
		/// </summary>
		private static IEnumerable<string> GetValues(IContact contact, ISearchField field)
		{
			Contact known = contact as Contact;
			if (field == ContactSearchFields.EmailAddress)
			{
				if (known == null || known.HasEmails)
				{
					foreach (IEmailAddress address in contact.EmailAddresses)
					{
						yield return address.EmailAddress;
						yield return address.DisplayName;
					}
				}
			}
			else if (known == null || known.HasPersonalInfo)
			{
				IPersonalInfo info = contact.PersonalInfo;
				if (field == ContactSearchFields.Name)
				{
					yield return info.FullName;
					yield return info.FileNameAs;
				}
				else if (field == ContactSearchFields.Company)
				{
					yield return info.Company;
				}
			}
		}

		private static bool Matches(string value, StringSearchConditionData condition)
		{
			string text = condition.String;
			if (string.IsNullOrEmpty(value) || text == null)
			{
				return false;
			}
			StringComparison comparison = (condition.Options.Options & MatchOptions.MatchCase) != 0
				? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			switch (condition.Options.Type)
			{
				case MatchType.Exact:
					return string.Equals(value, text, comparison);
				case MatchType.StartsWith:
					return value.StartsWith(text, comparison);
				case MatchType.EndsWith:
					return value.EndsWith(text, comparison);
				default:
					return value.IndexOf(text, comparison) >= 0;
			}
		}

		private static readonly Guid TemplateId = new Guid("{9a4e6c28-5f1b-4d7a-b2e9-3c8f0d6a1e75}");

		private readonly SearchTemplate template_;
	}
}
