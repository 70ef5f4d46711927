/*
 * Normalises a DateTime to the start, or for some units the end, of the interval unit the TimeBand
 * uses; the band applies it to its current date, its first column and its real-time marker.
 */
using System;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Helper class for calculation with TimeBand class
    /// </summary>
    public class TimeHelper
    {
        /// <summary>
        /// Recalculates given date, clearing fractions of intervals more detailed than specified
        /// </summary>
        /// <param name="dateTime">date to normalize</param>
        /// <param name="intervalType">interval to normalize to</param>
        /// <param name="endPeriod">If true, sets interval to the last period</param>
        /// <returns></returns>
        public static DateTime UniformDate(DateTime dateTime, IntervalType intervalType, bool endPeriod)
        {
            DateTime dateTime2;
            switch (intervalType)
            {
                // Minute, Hour and Quarter ignore endPeriod and return the start of the unit;
                // Quarter rounds the hour down to a multiple of six, so 14:37 becomes 12:00.
                case IntervalType.Minute:
                    return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
                case IntervalType.Hour:
                    return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0);
                case IntervalType.Quarter:
                    return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour / 6 * 6, 0, 0);
                case IntervalType.Day:
                    // With endPeriod, the day end is 23:00 of the same day: 15 March 14:37 gives
                    // 15 March 23:00.
                    if (!endPeriod)
                    {
                        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                    }
                    dateTime2 = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                    dateTime2 = dateTime2.AddDays(1);
                    return dateTime2.AddHours(-1);
                case IntervalType.Month:
                    // The month end is its last day at midnight: any date in February 2021 gives
                    // 28 February.
                    if (!endPeriod)
                    {
                        return new DateTime(dateTime.Year, dateTime.Month, 1);
                    }
                    dateTime2 = new DateTime(dateTime.Year, dateTime.Month, 1);
                    dateTime2 = dateTime2.AddMonths(1);
                    return dateTime2.AddDays(-1);
                case IntervalType.Year:
                    // The year end is 31 December at midnight.
                    if (!endPeriod)
                    {
                        return new DateTime(dateTime.Year, 1, 1);
                    }
                    dateTime2 = new DateTime(dateTime.Year, 1, 1);
                    dateTime2 = dateTime2.AddYears(1);
                    return dateTime2.AddDays(-1);
                // Unhandled interval types return the input unchanged, including its seconds.
                default:
                    return dateTime;
            }
        }
    }
}
