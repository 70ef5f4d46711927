/*
 * Declares the handler signature receiving the raising content view and the new
 * PointEventDateType.
 */
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public delegate void EventCategorizationDateTypeChangingEventHandler(IProviderContentView sender, PointEventDateType newEventDateType);
}
