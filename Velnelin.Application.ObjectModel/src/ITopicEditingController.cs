/*
 * A controller for editing one topic: Initialize supplies the topic, and read-only properties
 * expose its event descriptor, the rule and event item being edited, and the folders and rules to
 * run.
 */
using Velnelin.Core;
using Velnelin.Core.Topics;
using Velnelin.Core.Contacts;

namespace Velnelin.Application.ObjectModel
{
	public interface ITopicEditingController : IController, ISupportContactPartRequests
	{
		void Initialize(ITopic topic);
		ITopic Topic
		{
			get;
		}

		TopicEventMessageDescriptor MessageDescriptor
		{
			get;
		}

		IRule CurrentlyEditedRule
		{
			get;
		}

		ITopicEventItemDescriptor CurrentlyEditedTopicEventItemDescriptor
		{
			get;
		}

		IFolderCollection RunFolders
		{
			get;
		}

		IRuleCollection RulesToRun
		{
			get;
		}
	}
}
