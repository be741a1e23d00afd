using System;

namespace Midavex.SDK.Internal
{
    /// <summary>
    /// Receives notifications pushed by the server, one raw message string per OnResponse call.
    /// </summary>
    internal interface INotifiable
    {
        /// <summary>
        /// <p> called when notification arrived from server </p>
        /// </summary>
        /// <param name="message">message</param>
        void OnResponse(String message);
    }
}
