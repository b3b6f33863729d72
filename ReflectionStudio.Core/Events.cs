/*
 * One shared EventDispatcher carries status messages: RaiseStatus calls the OnStatus handlers with
 * the text and whether work begins or completes, and does nothing when none are attached;
 * Tracer.Error traces the exception's message ahead of the given text.
 */
using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType
    {
        Beginning,
        Complete
    }

    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Trace.TraceError(ex.Message + Environment.NewLine + message);
        }
    }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public event Action<string, StatusEventType> OnStatus;

        public void RaiseStatus(string message, StatusEventType type)
        {
            if (OnStatus != null)
            {
                OnStatus(message, type);
            }
        }
    }
}
