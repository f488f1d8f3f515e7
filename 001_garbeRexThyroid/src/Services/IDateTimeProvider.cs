/*
 * Supplies the current time from an injected object rather than from DateTime.Now.
 */
using System;

namespace garbeRex.Thyroid.Services
{
    public interface IDateTimeProvider
    {
        DateTime Now { get; }        
    }
}
