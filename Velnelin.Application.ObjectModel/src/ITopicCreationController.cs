/*
 * A controller that is initialized with a parent category and a source message, and exposes
 * CreatedTopic.
 */
using Velnelin.Core;
using Velnelin.Core.Topics;

namespace Velnelin.Application.ObjectModel
{
	public interface ITopicCreationController : IController
	{
		void Initialize(ICategory parentCategory, IMessage sourceMessage);
		ITopic CreatedTopic
		{
			get;
		}
	}
}
