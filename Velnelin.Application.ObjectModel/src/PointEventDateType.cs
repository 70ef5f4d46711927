/*
 * Chooses StartDate or EndDate; an unset field holds StartDate, which is zero.
 */
namespace Velnelin.Application.ObjectModel
{
	public enum PointEventDateType
	{
		StartDate,
		EndDate
	}
}
