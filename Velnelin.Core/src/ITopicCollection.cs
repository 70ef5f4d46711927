/*
 * A typed list of topics that also counts as content and can test whether a topic with a given
 * name exists.
 */
namespace Velnelin.Core {
	// ITopicCollection /////////////////////////////////////////////
	public interface ITopicCollection : ITypedCollection<ITopic>, IContent {
		bool Exists(string topicName);
	}
}
