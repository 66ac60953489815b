/*
 * Runs one analysis at a time and offers value smoothing to subclasses. DoWork checks the busy
 * flag, clears any stop request, stores the inputs, empties the result slot and then calls
 * ProcessData on the caller's own thread, so Result holds the outcome once DoWork returns.
 * StopWork only sets a flag, which ProcessData implementations can poll through IsStopRequested.
 * The generic subclass seals ProcessData so that it forwards to a typed analyseData.
 * analyseDataSync also calls analyseData directly, but it skips the busy flag and leaves Result
 * unchanged.
 */
using TELVORIX.PaveIR.PPM.SDK.Report;
using NLog;

namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
    using System;

    public abstract class AnalyserBase
    {
        public int SmoothingFilterWidth
        {
            get { return smoothingFilterWidth; }
            set { smoothingFilterWidth = value; }
        }

        private ModuleDataBase workResult;
        private IDataAccess dataAccess;
        /// <summary>
        /// Volatile, so a value written on one thread is read fresh on another, for example IsBusy
        /// polled while DoWork runs elsewhere.
        /// </summary>
        private volatile bool busy = false;
        private volatile bool isStopRequested = false;
        private readonly bool global = false;
        private object[] args;
        private int smoothingFilterWidth = 0;

        protected abstract ModuleDataBase ProcessData(IDataAccess dataAccess, object[] args);

        public AnalyserBase(bool global)
        {
            this.global = global;
        }

        public bool IsGlobalAnalysis
        {
            get { return global; }
        }

        public bool IsBusy
        {
            get { return busy; }
        }

        public ModuleDataBase Result
        {
            get { return workResult; }
        }

        public bool IsStopRequested
        {
            get { return isStopRequested; }
        }

        /// <summary>
        /// When a run is already in progress, this returns at once and leaves Result and the stored
        /// inputs as they were.
        /// </summary>
        public void DoWork(IDataAccess dataAccess, object[] args)
        {
            if (busy)
            {
                return; // cannot accept work if already running
            }
            busy = true;
            isStopRequested = false;
            this.dataAccess = dataAccess;
            this.args = args;
            // Cleared first so that Result never shows the previous run's data during this run; it
            // stays null if ProcessData throws.
            this.workResult = null;
            DoActualWork();
        }


        
        public void StopWork()
        {
            isStopRequested = true;
        }

        private void DoActualWork()
        {
            // If ProcessData throws, busy is still cleared so later DoWork calls can run.
            try
            {
                workResult = ProcessData(dataAccess, args);
            }
            finally
            {
                busy = false;
            }
        }

        /// <summary>
        /// Centred moving average over up to 2*width+1 values, with the window shrinking at the
        /// array ends. Example with width 1 and [3, 6, 9]: index 0 averages 3 and 6 to 4.5, index 1
        /// gives 6, and index 2 averages 6 and 9 to 7.5. A width of 0 returns the same array
        /// instance, not a copy.
        /// </summary>
        protected double[] SmoothValues(double[] rawValues)
        {
            if (smoothingFilterWidth == 0)
                return rawValues;

            var smoothedValues = new double[rawValues.Length];

            for (int i = 0; i < rawValues.Length; i++)
            {
                int indexStart = Math.Max(0, i - smoothingFilterWidth);
                int indexEnd = Math.Min(rawValues.Length - 1, i + smoothingFilterWidth);

                int valueCount = 0;
                double sum = 0;

                for (int j = indexStart; j <= indexEnd; j++)
                {
                    sum += rawValues[j];
                    valueCount++;
                }

                double avg = sum / valueCount;

                smoothedValues[i] = avg;
            }

            return smoothedValues;
        }
    }

    public abstract class AnalyserBase<ModuleData> : AnalyserBase where ModuleData : ModuleDataBase
    {
        public AnalyserBase(bool global)
            : base(global)
        {}

        protected sealed override ModuleDataBase ProcessData(IDataAccess dataAccess, object[] args)
        {
            return analyseData(dataAccess, args);
        }

        public ModuleData analyseDataSync(IDataAccess dataAccess, object[] args)
        {
            return analyseData(dataAccess, args);
        }

        protected abstract ModuleData analyseData(IDataAccess dataAccess, object[] args);

        /// <summary>
        /// The logger name embeds the short name of the result type, so each typed analyser logs
        /// under its own name.
        /// </summary>
        protected readonly NLog.Logger logger = NLog.LogManager.GetLogger("Analyser<" + typeof(ModuleData).Name + ">");
    }
}
