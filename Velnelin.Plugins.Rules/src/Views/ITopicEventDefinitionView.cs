/*
 * Contract for a view that defines a topic event. Initialize attaches its controller, and the
 * result is read back from Descriptor.
 */
using Velnelin.Application.ObjectModel;
using Velnelin.Core.Topics;

namespace Velnelin.Plugins.Rules.Views
{
    interface ITopicEventDefinitionView : Velnelin.Application.ObjectModel.IView
    {
        void Initialize(ITopicEventDefinitionController controller);

        // View info
        TopicEventMessageDescriptor Descriptor { get; }
    }
}
