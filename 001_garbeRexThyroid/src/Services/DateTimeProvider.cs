/*
 * Supplies the device's current local time through IDateTimeProvider.
 */
using System;

namespace garbeRex.Thyroid.Services
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime Now => DateTime.Now;
    }
}
