using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// This view is used by <see cref="SubjectContainsCondition"/> and
	/// <see cref="SenderMatchCondition"/>.
	/// 
	/// It allows the user to create a list of words, phrases, or email
	/// addresses that will be matched against certain message attributes.
	/// </summary>
	public interface IWordListView : IRulePartView, IView, IDisposable
	{
		/// <summary>
		/// Holds the words, phrases or addresses matched by the rule condition.
		/// </summary>
		IStringCollection WordList
		{
			get;
			set;
		}
	}
}
