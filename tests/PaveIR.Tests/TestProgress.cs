/*
 * Test double for progress display and report progress: start, update and finish calls are
 * ignored, and only the last error text and percentage are kept for assertions.
 */
using System;
using TELVORIX.PaveIR.PPM.SDK;

namespace PaveIR.Tests
{
    /// <summary>Stands where the program shows progress; keeps the last error and report percentage.</summary>
    internal class TestProgress : IProgressDisplay, IReportProgressListener
    {
        public string Error;
        public int Percentage;
        public void StartProgress(bool showAnimation, string message) { }
        public void UpdateProgress(double percent) { }
        public void UpdateMessage(string message) { }
        public void FinishProgress() { }
        public void FinishProgressWithError(string message) => Error = message;
        /// <summary>
        /// The exception's message is joined to the text after a colon.
        /// </summary>
        public void FinishProgressWithError(string message, Exception ex) => Error = message + ": " + ex.Message;
        public void SetProgressPercentage(int percentage) => Percentage = percentage;
    }
}
