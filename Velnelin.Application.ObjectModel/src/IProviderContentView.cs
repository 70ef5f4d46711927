/*
 * Disposable view contract listing topics, either from a content data provider under a category or
 * from a search result. Data changes are bracketed by BeginDataUpdate and EndDataUpdate, for the
 * whole view or for one topic, with event and document-event access in between. The view raises
 * typed drag, mouse-up, click, double-click, function-click and empty-space events, plus requests
 * for contact association and topic creation.
 */
using System;
using System.Windows.Forms;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IProviderContentView : IView, IDisposable, ISupportBatchUpdates
	{
        void InitializeTopics(IContentDataProvider prov, ICategory category);
        /// <summary>
        /// Takes the same inputs as the first InitializeTopics overload; the distinct name
        /// separates the variant that does not signal attention.
        /// </summary>
        void InitializeTopicsDontSignalAttention(IContentDataProvider provider, ICategory category);
        void InitializeTopics(ITopicCollection searchResult);
        
        ITopicCollection SearchResult { get;}
        
        /// <summary>
        /// The property reports the current date type, while the changing event uses the delegate
        /// declared in EventCategorizationDateTypeChangingEventArgs.cs, passing this view and the
        /// new value.
        /// </summary>
        PointEventDateType EventCategorizationDateType { get; }
 		event EventCategorizationDateTypeChangingEventHandler EventCategorizationDateTypeChanging;
        
        bool IsSearchView { get; }

        ICategory Category { get; }

        void AccessTopic(ITopic topic);
        void RemoveTopic(ITopic topic);

        void BeginDataUpdate();
        void EndDataUpdate();

        void BeginDataUpdate(ITopic topic);
        void AccessEvent(ITopicEvent topicEvent);
        void AccessDocumentEvent(ITopicDocumentEvent topicDocumentEvent);
        void EndDataUpdate(ITopic topic);

        void UpdateEventState(UpdateEventStateToken token);

        void EnsureDataPreloaded();
        
        event System.EventHandler<ContentDragEventArgs> ContentDragOver;
        event System.EventHandler<ContentDragEventArgs> ContentDragDrop;
        event System.EventHandler<ContentMouseUpEventArgs> ContentMouseUp;
        event System.EventHandler<ContentDoubleClickEventArgs> ContentDoubleClick;
        event System.EventHandler<ContentFunctionClickEventArgs> ContentFunctionClick;
        event System.EventHandler<ContentClickEventArgs> ContentClick;
        event System.EventHandler<EmptyContentSpaceDoubleClickEventArgs> EmptyContentSpaceDoubleClick;

        event System.EventHandler<ContactAssociationEventArgs> ContactAssociationRequested;
        event System.EventHandler TopicCreationRequested;
	}
}
