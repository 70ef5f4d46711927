/*
 * Holds whether a contact is associated and which association kind applies, starting as not
 * associated with MergeOrCreateNewTopic. ToString and ParseKind map each kind to and from a fixed
 * display label. ParseKind compares its input against ToString's labels, so the two stay in step
 * as long as every kind has its own label.
 */
using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public sealed class ContactAssociation : IContactAssociation
	{
		private bool associated_;
		private ContactAssociationKind kind_;

		public ContactAssociation()
		{
			associated_ = false;
			kind_ = ContactAssociationKind.MergeOrCreateNewTopic;
		}

		public bool Associated
		{
			get
			{
				return associated_;
			}
			set
			{
				associated_ = value;
			}
		}
		public ContactAssociationKind Kind
		{
			get
			{
				return kind_;
			}
			set
			{
				kind_ = value;
			}
		}

		public override string ToString()
		{
			return ToString(kind_);
		}

		/// <summary>
		/// Any value outside the four listed kinds throws UnreachableCodeException.
		/// </summary>
		public static string ToString(ContactAssociationKind kind)
		{
			switch (kind)
			{
				case ContactAssociationKind.MergeOrCreateNewTopic:
				{
					return "Add or merge in topic";
				}
				case ContactAssociationKind.CreateNewTopic:
				{
					return "Add new topic";
				}
				case ContactAssociationKind.MergeOrReplace:
				{
					return "Add or merge (overwrite)";
				}
				case ContactAssociationKind.MergeOrDontAssociate:
				{
					return "Clean merge or don't associate";
				}

				default:
				{
					throw new UnreachableCodeException();
				}
			}
		}
		/// <summary>
		/// Matching is exact and case-sensitive, so a null or unmatched string, such as "add new
		/// topic" in lower case, throws UnreachableCodeException.
		/// </summary>
		public static ContactAssociationKind ParseKind(string kind)
		{
			if (kind == ToString(ContactAssociationKind.MergeOrCreateNewTopic))
				return ContactAssociationKind.MergeOrCreateNewTopic;

			if (kind == ToString(ContactAssociationKind.CreateNewTopic))
				return ContactAssociationKind.CreateNewTopic;

			if (kind == ToString(ContactAssociationKind.MergeOrReplace))
				return ContactAssociationKind.MergeOrReplace;

			if (kind == ToString(ContactAssociationKind.MergeOrDontAssociate))
				return ContactAssociationKind.MergeOrDontAssociate;

			throw new UnreachableCodeException();
		}
	}
}
