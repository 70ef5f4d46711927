/*
 * Contract for a topic view that exposes only getters. Initialize attaches a topic-editing
 * controller, and callers then read the topic's name, description and image, its contact, and the
 * contact's part requests.
 */
using System.Drawing;
using Velnelin.Application.ObjectModel;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Rules.Views
{
    interface ITopicView : IView
    {
        void Initialize(ITopicEditingController controller);

        // Topic info
        string TopicName { get; }
        string TopicDescription { get; }
        Image Image { get; }

        // Contact info
        IContact Contact { get; }

        // Part requests info
        ISupportContactPartRequests ContactPartRequests { get; }

        // Asks for the topic's rule to be edited; the view offers it once someone listens
        event System.EventHandler EditRuleClick;
    }
}
