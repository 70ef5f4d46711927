/*
 * A controller that takes a TopicEventMessageDescriptor through Initialize and exposes one through
 * its Descriptor property.
 */
using Velnelin.Core;
using Velnelin.Core.Topics;

namespace Velnelin.Application.ObjectModel
{
	public interface ITopicEventDefinitionController : IController
	{
		void Initialize(TopicEventMessageDescriptor descriptor);
		TopicEventMessageDescriptor Descriptor
		{
			get;
		}
	}
}
