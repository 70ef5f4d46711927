/*
 * Contract for a view that edits a rule's sender and subject conditions and its move-to-folder and
 * generate-event actions, set up through Initialize with a topic-editing controller. For each
 * condition and action, Has gives the current state, Had gives the earlier state, and Original
 * gives the earlier object, so callers can compare them to find additions, removals and changes.
 */
using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using Velnelin.Core.Topics;

namespace Velnelin.Plugins.Rules.Views
{
    interface IRuleEditView : IView
    {
        void Initialize(ITopicEditingController controller);

        /// <summary>
        /// These lists hold the values behind the sender and subject conditions; RunFolders holds
        /// the folders to run the rule on.
        /// </summary>
        IStringCollection Senders { get; }
        IStringCollection SubjectPhrases { get; }

        IFolderCollection RunFolders { get; }

        /// <summary>
        /// Descriptor for the message event, read alongside the generate-event action.
        /// </summary>
        TopicEventMessageDescriptor MessageEventDescriptor { get; }

        bool HasSendersCondition { get; }
        bool HadSendersCondition { get; }
        IRuleCondition OriginalSendersCondition { get; }
        bool HasSubjectCondition { get; }
        bool HadSubjectCondition { get; }
        IRuleCondition OriginalSubjectCondition { get; }

        // Should original message be moved to a specified folder
        bool HasMoveToFolderAction { get; }
        bool HadMoveToFolderAction { get; }
        IRuleAction OriginalMoveToFolderAction { get; }   
     
        // Should event be generated for guid-aware clients
        bool HasGenerateEventAction { get; }
        bool HadGenerateEventAction { get; }
        IRuleAction OriginalGenerateEventAction { get; }

        // Should rules be created that forward future message replies
        bool CreateRelatedRules { get; }

        // Should sender field be used instead of sender address for
        // generate event action
        bool UseSenderInsteadOfFrom { get; }
    }
}
