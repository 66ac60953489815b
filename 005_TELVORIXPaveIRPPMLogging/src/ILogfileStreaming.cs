using System;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// Called by the reading or writing thread when it is done, on success and on error alike.
    /// </summary>
    public delegate void StreamingFinishedCallback(LogfileStreamingResult result);

    /// <summary>
    /// Logfiles that read and write themselves on a background thread.
    /// </summary>
    public interface ILogfileStreaming
    {
        /// <summary>
        /// Starts reading the file named by FileName; the returned result reports progress.
        /// </summary>
        LogfileStreamingResult BeginRead(StreamingFinishedCallback cb);

        /// <summary>
        /// Starts writing the logfile to FileName; the returned result reports progress.
        /// </summary>
        LogfileStreamingResult BeginWrite(StreamingFinishedCallback cb);

        /// <summary>
        /// Raised while reading when the reader needs an answer (see CustomStreamingEventArgs).
        /// </summary>
        event EventHandler CustomReadEventOccured;
    }

    /// <summary>
    /// Serializers a logfile can build its formatter for.
    /// </summary>
    public enum Serializers
    {
        SerTypesSerializer
    }

    /// <summary>
    /// Question raised by a reader through CustomReadEventOccured; the reader waits until a
    /// handler sets Handled.
    /// </summary>
    public class CustomStreamingEventArgs : EventArgs
    {
        public bool Handled { get; set; }

        /// <summary>
        /// Asks whether the file's distance correction factor is applied to the distances read.
        /// </summary>
        public class DistanceCorrectionEventArgs : CustomStreamingEventArgs
        {
            public DistanceCorrectionEventArgs(double distanceCorrectionFactor)
            {
                DistanceCorrectionFactor = distanceCorrectionFactor;
            }

            public double DistanceCorrectionFactor { get; }
            public bool UseDistanceCorrection { get; set; }
        }
    }

    /// <summary>
    /// A logfile could not be created or read.
    /// </summary>
    public class LogfileLoadingException : Exception
    {
        public LogfileLoadingException(string message) : base(message) { }
    }

    /// <summary>
    /// The file's content is damaged: cut short or changed outside the recording program.
    /// </summary>
    public class LogfileCurruptedException : LogfileLoadingException
    {
        public LogfileCurruptedException(string message) : base(message) { }
    }
}
