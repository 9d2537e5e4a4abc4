/*
 * Invokes a handler or action only when it is not null, so raising an event nobody subscribed to
 * does nothing.
 */
using System;

namespace Lanvania.Common.Extensions
{
    /// <summary>
    /// Raising events and actions that may have no subscribers.
    /// </summary>
    public static class EventExtensions
    {
        /// <summary>
        /// The delegate arrives as an argument, so the check and the call see the same subscribers.
        /// </summary>
        public static void RaiseEvent(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null) handler(sender, e);
        }

        public static void RaiseEvent<T>(this EventHandler<T> handler, object sender, T e)
        {
            if (handler != null) handler(sender, e);
        }

        public static void RaiseAction(this Action action)
        {
            if (action != null) action();
        }
    }
}
