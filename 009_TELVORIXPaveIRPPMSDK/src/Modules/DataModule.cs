/*
 * Pairs a named module with its typed analyser and runs that analyser on a thread of its own.
 * analyseDataAsync declines to start when there is no analyser, when the analyser is busy or when
 * the analysisRunning flag is already set. Otherwise it stores the inputs in fields and starts a
 * thread that runs doAnalysis. doAnalysis calls DoWork on that thread, reads Result and clears the
 * flag. It then raises OnAnalysisFinished on the worker thread with the result, a validity flag
 * and the data access it used.
 */
using TELVORIX.PaveIR.PPM.SDK.Report;
using System.Threading;
using System;

namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
    public abstract class DataModule
    {
        public string Name { get { return moduleName; } }

        private readonly string moduleName;

        protected abstract AnalyserBase getAnalyser();

        public AnalyserBase Analyser
        {
            get { return getAnalyser(); }
        }

        protected abstract void extractModuleReportData(ModuleElement module, IDataAccess data);

        public abstract void analyseDataAsync(IDataAccess dataAccess, object[] parameters);

        public DataModule(string name)
        {
            moduleName = name;
        }
    }

    public abstract class DataModule<ModuleData> : DataModule where ModuleData : ModuleDataBase
    {
        private readonly AnalyserBase<ModuleData> analyser;

        public DataModule(string name, AnalyserBase<ModuleData> analyser)
            : base(name)
        {
            this.analyser = analyser;
        }
                
        protected sealed override AnalyserBase getAnalyser()
        {
            return analyser;
        }

        public override void analyseDataAsync(IDataAccess dataAccess, object[] parameters)
        {
            if (analyser == null)
                return;

            // The busy flag is set only inside DoWork on the new thread, so a module-level flag
            // keeps calls made in quick succession from each starting a thread.
            if (analyser.IsBusy)
                return;
            // CompareExchange moves the flag from 0 to 1 and returns the old value, so exactly one
            // caller sees 0 and goes on; each other caller returns until doAnalysis resets the
            // flag.
            if (Interlocked.CompareExchange(ref analysisRunning, 1, 0) != 0)
                return;

            // Stored in shared fields; no later call can replace them until this analysis has
            // finished with them.
            this.dataAccess = dataAccess;

            analysisParameters = parameters;

            Thread asynThread = new Thread(doAnalysis);
            asynThread.Name = "Mod_" + Name + "_Analyse";
            asynThread.Start();
        }


        public event AnalysisFinishedDelegate<ModuleData> OnAnalysisFinished;

        private IDataAccess dataAccess;
        private object[] analysisParameters;
        private int analysisRunning;

        private void doAnalysis()
        {
            // The flag is released on this path as well; without that, every later
            // analyseDataAsync call would be refused.
            if (analyser.IsBusy)
            {
                Interlocked.Exchange(ref analysisRunning, 0);
                return;
            }
            // Kept in a local because, once the flag is cleared below, another call may overwrite
            // the field before the event is raised.
            IDataAccess data = dataAccess;
            ModuleData result = null;
            bool validResult = true;
            try
            {
                analyser.DoWork(data, analysisParameters);
                // If ProcessData threw, DoWork's finally has already cleared busy and the
                // exception lands in the catch below, leaving result null.
                result = (ModuleData)analyser.Result;
            }
            catch (Exception ex)
            { 
                Console.WriteLine(ex.Message + ": " + ex.StackTrace);
                validResult = false;
            }
            finally
            {
                Interlocked.Exchange(ref analysisRunning, 0);
            }
            // Reports false after an exception.
            if (OnAnalysisFinished != null)
                OnAnalysisFinished(result, validResult, data);
        }
    }
}
