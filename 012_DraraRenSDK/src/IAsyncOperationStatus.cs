using System;

namespace DraraRen.SDK
{
    
    /// <summary>
    /// Progress and result of a background read or formatting run.
    /// </summary>
    public interface IAsyncOperationStatus
    {
    
        /// <summary>
        /// gets a reference to download- or formatting-object
        /// </summary>
        object ExecutionInstance { get; }
    
        /// <summary>
        /// gets last occurred error
        /// </summary>
        Exception ExecutionError { get; }
    
        /// <summary>
        /// gets percent succeded
        /// </summary>
        byte PercentSucceeded { get; }
    
        /// <summary>
        /// gets is the session completed
        /// </summary>
        bool IsCompleted { get; }

    }
}
