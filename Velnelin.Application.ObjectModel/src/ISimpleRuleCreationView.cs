using System;
using Velnelin.Core;
using Velnelin.Core.Topics;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// This view does not actually create a rule. Instead is asks for all
	/// conditions, actions and exceptions associated with a new rule, creates
	/// a rule, hands the new rule back as <see cref="NewRule"/> property when
	/// it is complete.
	/// </summary>
	public interface ISimpleRuleCreationView : IView, IDisposable
	{
		#region Category Handling
		/// <summary>
		/// Get and set the parent category to create a rule for.
		/// 
		/// Since all rules get executed one after another, the
		/// definition of a new rule needs to take this into account.
		/// </summary>
		ICategory Category
		{
			// Because rules run one after another within the category, the category set here
			// decides where the new rule sits relative to the ones already defined.
			get; set;
		}
		#endregion
		#region Message Handling
		/// <summary>
		/// Get and set the message to build the rule from.
		/// 
		/// The user is able to add many preset conditions
		/// with the push of a button.
		/// </summary>
		IMessage Message
		{
			// The preset Senders, Recipients and SubjectPhrases collections are derived from this
			// message, so it should be set before those are read.
			get; set;
		}
		#endregion
		#region Predefined members
		/// <summary>
		/// Returns true if the user wishes to mark the created rule as
		/// a go away mode rule.
		/// </summary>
		bool GoAwayMode
		{
			// When this is true, TargetTopic carries the topic for the go away mode rule rather
			// than a topic the rule is based on.
			get;
		}
		/// <summary>
		/// Returns true if the user wishes to add a condition on the sender.
		/// 
		/// If this is true, <see cref="Senders"/> contains the values.
		/// </summary>
		bool HasSendersCondition
		{
			// Senders is only meaningful while this returns true; readers should check this flag
			// first.
			get;
		}
		/// <summary>
		/// Returns true if the user wishes to add a condition on the recipients.
		/// 
		/// If this is true, <see cref="Recipients"/> contains the values.
		/// </summary>
		bool HasRecipientsCondition
		{
			// Recipients is only meaningful while this returns true.
			get;
		}
		/// <summary>
		/// Returns true if the user wishes to add a condition on the subject
		/// of the message.
		/// 
		/// If this is true, <see cref="SubjectPhrases"/> contains the values.
		/// </summary>
		bool HasSubjectCondition
		{
			// SubjectPhrases is only meaningful while this returns true.
			get;
		}
		/// <summary>
		/// Get a preset string collection containing the senders of the
		/// message for which a rule is to be creted.
		/// 
		/// If the user is using a mail account, thie property returns the
		/// value of the "FROM" header of the message.
		/// </summary>
		IStringCollection Senders
		{
			// With UseSenderInsteadOfFrom set, the condition should match the message's sender
			// rather than this From-derived value.
			get;
		}
		/// <summary>
		/// Get a preset string collection containing the recipients of
		/// the message for which a rule is to be created.
		/// </summary>
		IStringCollection Recipients
		{
			get;
		}
		/// <summary>
		/// Get a preset string collection containing text extracted
		/// from the subject of the message for which a rule is to be
		/// created.
		/// </summary>
		IStringCollection SubjectPhrases
		{
			get;
		}
		/// <summary>
		/// Returns true if the user want to add a <see cref="MoveToFolderAction"/>
		/// to the new rule.
		/// </summary>
		bool HasMoveToFolderAction
		{
			get;
		}
		/// <summary>
		/// Returns true if the user wants to add a <see cref="GenerateEventTopicAction"/>
		/// to the new rule.
		/// </summary>
		bool HasGenerateEventAction
		{
			get;
		}
		/// <summary>
		/// Get the target folder to be associated with the
		/// <see cref="MoveToFolderAction"/> to be associated with
		/// the new rule.
		/// </summary>
		IFolder TargetFolder
		{
			// Only read this when HasMoveToFolderAction is true.
			get;
		}
		/// <summary>
		/// Manually set the topic to base the rule on.
		/// 
		/// For Go Away Mode, this somewhat abuses the semantics
		/// of this interface.
		/// </summary>
		ITopic TargetTopic
		{
			// Settable so the client can supply the topic for go away mode instead of the user
			// choosing one.
			get; set;
		}
		/// <summary>
		/// Returns true if the user wishes to create a <see cref="ColorRuleAction"/>
		/// to the new rule.
		/// </summary>
		bool HasColorAction
		{
			get;
		}
		/// <summary>
		/// Get the number of the preset color.
		/// </summary>
		int SelectedColor
		{
			// Only relevant when HasColorAction is true; the number identifies a preset color, not
			// an RGB value.
			get;
		}
		/// <summary>
		/// Get a collection of folders which allow rule execution by
		/// from another folder. Can be ignored.
		/// </summary>
		IFolderCollection RunFolders
		{
			get;
		}
		/// <summary>
		/// Get the descriptor for the topic event message to be generated
		/// by the <see cref="GenerateEventTopicAction"/> to be associated
		/// with the new rule.
		/// 
		/// When <see cref="HasGenerateEventAction"/> returns <see langword="false"/>
		/// this property should throw an exception.
		/// </summary>
		TopicEventMessageDescriptor MessageEventDescriptor
		{
			// Callers must check HasGenerateEventAction first, since reading this when it is false
			// is expected to throw.
			get;
		}
		/// <summary>
		/// Get a bool value indicating the fact that the user wishes
		/// to create certain companion rules for new rule to be created.
		/// 
		/// These consist of the spam filter rules created via the
		/// "Create Spam" and "Create Not Spam" buttons as well as the
		/// "Stop After Applying" rule created by the "Stop" button.
		/// 
		/// Clients of this interface are responsible for actually creating
		/// these companion rules.
		/// </summary>
		bool CreateRelatedRules
		{
			// True only signals intent; the caller must create the spam and stop companion rules
			// itself.
			get;
		}
		/// <summary>
		/// Get the string which the user entered as description for
		/// the newly created rule.
		/// </summary>
		string RuleDescription
		{
			get;
		}
		/// <summary>
		/// Returns true if the user want to add a condition that
		/// matches the sender of the original message instead of
		/// its From header.
		/// </summary>
		bool UseSenderInsteadOfFrom
		{
			get;
		}
		/// <summary>
		/// Returns true if the user ordered the execution of a spam filter
		/// teaching command.
		/// </summary>
		bool HasSpamFilterOverride
		{
			// SpamFilterTeachSpam and SpamFilterTeachNotSpam are only consulted when this override
			// is true.
			get;
		}
		/// <summary>
		/// Returns true if the spam filter is to be instructed to "teach spam"
		/// for the rule.
		/// </summary>
		bool SpamFilterTeachSpam
		{
			get;
		}
		/// <summary>
		/// Returns true if the spam filter is to be instructed to "teach non-spam"
		/// for the rule.
		/// </summary>
		bool SpamFilterTeachNotSpam
		{
			get;
		}
		#endregion

		#region Auto generated items
		/// <summary>
		/// Items the view may have created on its own while building the rule; a caller should
		/// expect these as well as NewRule.
		/// </summary>
		ITopic AutoGeneratedTopic
		{
			get;
		}
		IFolder AutoGeneratedFolder
		{
			get;
		}
		IFolder AutoGeneratedSubFolder
		{
			get;
		}
		#endregion
	}
}
