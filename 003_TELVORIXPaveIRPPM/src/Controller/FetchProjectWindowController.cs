/*
 * Drives the fetch-project window, loading fleets, pavers and projects on three BackgroundWorkers
 * so the UI stays responsive. Fleets must be loaded first: the fleet loader fills the GCD fleet
 * list, which is searched later to pair a selected fleet with its GCD fleet. Project lists are
 * fetched per month and cached under a "yyyyMM" key. Fetched projects are also gathered into a
 * dictionary keyed by unique ID, which date-range selection and GetProjectInfo read. Changing the
 * fleet or paver, or asking for a reload, empties both caches. Worker completion handlers push the
 * results, status text and busy flag back into the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GCDWebService.SDK;
using GCDWebService.SDK.WCF.Contracts;
using TelvorixAccessFileFormat.SDK;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Contract;
using NLog;
using SerTypes;
using ProjectInfo = CybeNor.SDK.WCF.Contracts.ProjectInfo;

namespace TELVORIX.PaveIR.PPM.Controller
{
	public class FetchProjectWindowController
	{
		private const string MONTH_FORMAT = "yyyyMM";
		private readonly IFetchProjectWindow fetchProjectWindow;
		private readonly BackgroundWorker fleetLoader;
		private readonly BackgroundWorker availableProjectLoader;
		private readonly BackgroundWorker availablePaverLoader;
		/// <summary>
		/// Fleet used by the last paver or project request; null until one is made.
		/// </summary>
		private MaffEntry lastUsedFleet;
		/// <summary>
		/// GCD fleet whose project entry name matches lastUsedFleet, or null when there is none.
		/// </summary>
		private MaffEntry lastUsedGcdFleet;
		private string lastUsedPaver;

		private readonly Logger m_logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Project IDs read from LoadedProjects.txt at construction; ClearAvailableProjects empties
		/// it.
		/// </summary>
		private readonly List<Guid> alreadyLoadedProjectIds = new List<Guid>();
		private readonly string loadedGuiFilePath;
		private readonly List<MaffEntry> availableFleets = new List<MaffEntry>();
		private readonly List<MaffEntry> availableGcdFleets = new List<MaffEntry>();

		/// <summary>
		/// Cache of projects per month, keyed by the month formatted with MONTH_FORMAT.
		/// </summary>
		private readonly Dictionary<string, List<ProjectInfo>> fetchedProjectsInMonths =
			new Dictionary<string, List<ProjectInfo>>();

		/// <summary>
		/// Union of all projects fetched since the last cache reset; the first entry per ID is
		/// kept.
		/// </summary>
		private readonly Dictionary<Guid, ProjectInfo> allProjects = new Dictionary<Guid, ProjectInfo>();
		/// <summary>
		/// Optional translation of a project's paver ID before calling the GCD service.
		/// </summary>
		private readonly Dictionary<string, string> paverIdMapping = new Dictionary<string, string>();

		public FetchProjectWindowController(IFetchProjectWindow window)
		{
			loadedGuiFilePath = Path.Combine(Directory.GetParent(Application.UserAppDataPath).FullName, "LoadedProjects.txt");
			fetchProjectWindow = window;
			fleetLoader = new BackgroundWorker {WorkerSupportsCancellation = true};
			fleetLoader.DoWork += FleetLoader_DoWork;
			fleetLoader.RunWorkerCompleted += FleetLoader_RunWorkerCompleted;

			availableProjectLoader = new BackgroundWorker {WorkerSupportsCancellation = true};
			availableProjectLoader.DoWork += AvailableProjectLoader_DoWork;
			availableProjectLoader.RunWorkerCompleted += AvailableProjectLoader_RunWorkerCompleted;

			availablePaverLoader = new BackgroundWorker {WorkerSupportsCancellation = true};
			availablePaverLoader.DoWork += AvailablePaverLoader_DoWork;
			availablePaverLoader.RunWorkerCompleted += AvailablePaverLoader_RunWorkerCompleted;

			ReadLoadedGuids();
		}

		/// <summary>
		/// Fills both fleet lists from scratch. A missing GCD file is only logged, so those fleets
		/// stay empty. A missing main file shows a warning box, and any other error only updates
		/// the status.
		/// </summary>
		private void FleetLoader_DoWork(object sender, DoWorkEventArgs e)
		{
			availableFleets.Clear();
			availableGcdFleets.Clear();

			try
			{
				var fetchedFleets = GcdWebServiceController.getInstance().ReadFleetsFromAccessFile();

				availableGcdFleets.AddRange(fetchedFleets);
			}
			catch (NoMaffFileException)
			{
				m_logger.Debug("Did not find Maff file with GCD-Fleets");
			}

			try
			{
				var fetchedFleets = CybeNorController.getInstance().ReadFleetsFromAccessFile();

				availableFleets.AddRange(fetchedFleets);

				fetchProjectWindow.UpdateStatus("Fleets Loaded");
			}
			catch (NoMaffFileException readException)
			{
				m_logger.Warn("Could not load fleets from directory: " + readException.Message + "\n" +
				              readException.StackTrace);
				var noMaffFint =
					Strings.Strings.GetLocalizedString("FetchProjectDlg_NoMaffFilePleaseCopyToFolder");
				fetchProjectWindow.UpdateStatus(noMaffFint);
				var noMaffFileFound = Strings.Strings.GetLocalizedString("FetchProjectDlg_NoMaffFileFound");
				System.Windows.Forms.MessageBox.Show(
					$"{readException.FormatStackedExceptions()}\n\n{noMaffFint}",
					noMaffFileFound,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (Exception loadException)
			{
				fetchProjectWindow.UpdateStatus(
					$"Could not load file from webaccess. {loadException.Message}");
			}
		}

		/// <summary>
		/// A cancelled run returns early without clearing the window's busy flag.
		/// </summary>
		private void FleetLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
				return;
			fetchProjectWindow.IsBusy = false;
			fetchProjectWindow.AvailableFleets = availableFleets.ToArray();
		}


		/// <summary>
		/// Fetches pavers for lastUsedFleet, which StartLoadAvailablePavers sets before starting
		/// this worker. Status messages are forwarded through HandleStatusMessage.
		/// </summary>
		private void AvailablePaverLoader_DoWork(object sender, DoWorkEventArgs e)
		{
			fetchProjectWindow.IsBusy = true;
			System.Collections.Generic.List<string> pavers =
				CybeNorController.getInstance()
					.GetAvailablePavers(lastUsedFleet, HandleStatusMessage);
			e.Result = pavers;
		}

		/// <summary>
		/// An error from DoWork arrives in e.Error. It is shown in a message box, and the busy flag
		/// is left set.
		/// </summary>
		private void AvailablePaverLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
				return;
			if (e.Error != null)
			{
				fetchProjectWindow.UpdateStatus(e.Error.Message);
				System.Windows.Forms.MessageBox.Show(e.Error.FormatStackedExceptions(),
					Strings.Strings.GetLocalizedString("Error"));
				return;
			}

			fetchProjectWindow.UpdateStatus("Pavers Loaded");
			fetchProjectWindow.IsBusy = false;
			if (e.Result is List<string> pavers)
			{
				fetchProjectWindow.SetAvailablePavers(pavers);
			}
		}

		/// <summary>
		/// Ignores any argument that is not a DateTime. The fetch window runs from seven days
		/// before the 1st to day 28 plus ten days. Day 28 plus ten lands between the 7th and the
		/// 10th of the next month, depending on month length; for a 31-day month it is the 7th.
		/// Results are narrowed to lastUsedPaver when one is set.
		/// </summary>
		private void AvailableProjectLoader_DoWork(object sender, DoWorkEventArgs e)
		{
			if (!(e.Argument is DateTime))
				return;
			System.Threading.Thread.Sleep(200);
			fetchProjectWindow.IsBusy = true;
			var desiredMonth = (DateTime) e.Argument;
			// search one week more, to get delayed projects uploaded after month end
			DateTime start = new DateTime(desiredMonth.Year, desiredMonth.Month, 1).AddDays(-7.0);
			DateTime end = new DateTime(desiredMonth.Year, desiredMonth.Month, 28).AddDays(10.0);
			Dictionary<Guid, ProjectInfo> projects =
				CybeNorController.getInstance()
					.FetchProjectsFromTelvorix(lastUsedFleet, lastUsedPaver, start, end,
						fetchProjectWindow.IsNotFetchedProjectsSelected, null);
			var monthKey = desiredMonth.ToString(MONTH_FORMAT);
			List<ProjectInfo> infoList = projects.Values.ToList();
			if (lastUsedPaver != null)
			{
				infoList = infoList.Where(project => project.PaverID == lastUsedPaver).ToList();
			}

			foreach (ProjectInfo projectInfo in infoList)
			{
				// Checked once per project; a cancel stops the loop and marks the result as
				// cancelled.
				if (availableProjectLoader.CancellationPending)
				{
					e.Cancel = true;
					return;
				}

				if (!allProjects.ContainsKey(projectInfo.UniqueID))
				{
					allProjects[projectInfo.UniqueID] = projectInfo;
				}
			}

			// Cached after the loop, so a cancelled load leaves this month uncached.
			fetchedProjectsInMonths[monthKey] = infoList;
			e.Result = infoList;
		}

		/// <summary>
		/// On success, fills the window's date list from the loaded month's projects.
		/// </summary>
		private void AvailableProjectLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
				return;
			if (e.Error != null)
			{
				fetchProjectWindow.UpdateStatus(e.Error.Message);
				System.Windows.Forms.MessageBox.Show(e.Error.FormatStackedExceptions(),
					Strings.Strings.GetLocalizedString("Error"));
				return;
			}

			fetchProjectWindow.UpdateStatus("Projects Loaded");
			fetchProjectWindow.IsBusy = false;
			if (e.Result is List<ProjectInfo> projects)
			{
				SetAvailableDates(projects);
			}
		}

		public void StartLoadAvailableFleets()
		{
			fetchProjectWindow.IsBusy = true;
			fetchProjectWindow.UpdateStatus("Loading fleets");
			fleetLoader.RunWorkerAsync();
		}

		/// <summary>
		/// Drops the request while a project load is running. A cached month is shown at once
		/// without starting the worker; otherwise the month is passed to the worker as its
		/// argument.
		/// </summary>
		public void StartLoadAvailableProjectsInMonth(MaffEntry fleet, DateTime desiredMonth, string paver,
			bool reload = false)
		{
			if (availableProjectLoader.IsBusy)
				return;
			// A different fleet or paver, or reload, invalidates both caches, because cached
			// projects were filtered by the old selection.
			if (lastUsedFleet != fleet || lastUsedPaver != paver || reload)
			{
				fetchedProjectsInMonths.Clear();
				allProjects.Clear();
				SetLastUsedFleetAndFindGcdFleet(fleet);
				lastUsedPaver = paver;
			}

			string monthKey = desiredMonth.ToString(MONTH_FORMAT);
			if (fetchedProjectsInMonths.ContainsKey(monthKey))
			{
				List<ProjectInfo> projectsInMonth = fetchedProjectsInMonths[monthKey];
				SetAvailableDates(projectsInMonth);
				return;
			}

			fetchProjectWindow.UpdateStatus("Updating projects");
			availableProjectLoader.RunWorkerAsync(desiredMonth);
		}

		/// <summary>
		/// Clears the project caches only when the fleet changes, then records the fleet before the
		/// worker reads it.
		/// </summary>
		public void StartLoadAvailablePavers(MaffEntry fleet)
		{
			if (availablePaverLoader.IsBusy) return;
			fetchProjectWindow.UpdateStatus("Reading pavers");
			if (lastUsedFleet != fleet)
			{
				fetchedProjectsInMonths.Clear();
				allProjects.Clear();
			}
			SetLastUsedFleetAndFindGcdFleet(fleet);
			availablePaverLoader.RunWorkerAsync();
		}

		public void ClearAvailableProjects()
		{
			allProjects.Clear();
			fetchedProjectsInMonths.Clear();
			alreadyLoadedProjectIds.Clear();
			SetAvailableDates(new List<ProjectInfo>());
		}

		/// <summary>
		/// Shows every cached project whose local start time falls within the given days, across
		/// all cached months.
		/// </summary>
		internal void SelectDateRange(DateTime start, DateTime end)
		{
			ProjectInfo[] selectedProjects =
				allProjects.Values.Where(p => IsProjectInTimeRange(p, start, end))
					.ToArray();

			fetchProjectWindow.DisplayAvailableProjects(selectedProjects);
		}

		/// <summary>
		/// Requests cancellation of the fleet and project workers; the project worker honours it
		/// between projects.
		/// </summary>
		public void Abort()
		{
			if (fleetLoader.IsBusy)
			{
				fleetLoader.CancelAsync();
			}

			if (availableProjectLoader.IsBusy)
			{
				availableProjectLoader.CancelAsync();
			}
		}

		/// <summary>
		/// Returns null for IDs not in the cache.
		/// </summary>
		public ProjectInfo GetProjectInfo(Guid guid)
		{
			if (!allProjects.ContainsKey(guid))
			{
				return null;
			}

			return allProjects[guid];
		}

		/// <summary>
		/// Returns an empty list when the selected fleet has no GCD counterpart. Otherwise the
		/// project's paver ID is mapped if an entry exists, and thickness data is requested between
		/// the project's creation and last-update times.
		/// </summary>
		public List<Thickness> DownloadPaveTMData(Guid projectId)
		{
			if (lastUsedGcdFleet == null)
			{
				return new List<Thickness>();
			}

			ProjectInfo projectInfo = CybeNorController.getInstance()
				.FetchProjectInfo(lastUsedFleet, projectId);
			string paverId = projectInfo.PaverID;
			if (paverIdMapping.ContainsKey(paverId))
			{
				paverId = paverIdMapping[paverId];
			}

			return GcdWebServiceController.getInstance().GetPaveTmData(lastUsedGcdFleet, paverId,
				projectInfo.CreationDateUTC, projectInfo.LastUpdatedUTC);
		}

		/// <summary>
		/// Matches by ProjectEntry.Name against the GCD fleets loaded by the fleet worker, so the
		/// result is null until that load has run.
		/// </summary>
		private void SetLastUsedFleetAndFindGcdFleet(MaffEntry paveIRFleet)
		{
			lastUsedFleet = paveIRFleet;
			lastUsedGcdFleet = availableGcdFleets.FirstOrDefault(f =>
				f.ProjectEntry.Name == paveIRFleet.ProjectEntry.Name);
		}

		/// <summary>
		/// Compares local start time strictly against 00:00:01 on the start day and 23:59:59 on the
		/// end day, so starts exactly on those instants fall outside the range.
		/// </summary>
		private bool IsProjectInTimeRange(ProjectInfo project, DateTime start, DateTime end)
		{
			var startTime = new DateTime(start.Year, start.Month, start.Day, 0, 0, 1);
			var endTime = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);
			DateTime localProjectStartTime = project.StartTimeUTC.ToLocalTime();
			return startTime < localProjectStartTime && localProjectStartTime < endTime;
		}

		/// <summary>
		/// Reads one GUID per line; lines that fail Guid.Parse are skipped.
		/// </summary>
		private void ReadLoadedGuids()
		{
			alreadyLoadedProjectIds.Clear();
			if (File.Exists(loadedGuiFilePath))
			{
				using (var sr = new StreamReader(loadedGuiFilePath))
				{
					while (!sr.EndOfStream)
					{
						var line = sr.ReadLine();
						try
						{
							var guid = Guid.Parse(line);
							alreadyLoadedProjectIds.Add(guid);
						}
						catch (Exception)
						{
							//Ignore
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects distinct local start times. Projects marked for deletion are included only when
		/// the window's show-deleted option is selected.
		/// </summary>
		private void SetAvailableDates(List<ProjectInfo> projects)
		{
			var projectDates = new List<DateTime>();

			foreach (var project in projects)
			{
				if (!project.IsMarkedToDelete || fetchProjectWindow.IsShowDeletedProjectsSelected)
				{
					if (!projectDates.Contains(project.StartTimeUTC.ToLocalTime()))
					{
						projectDates.Add(project.StartTimeUTC.ToLocalTime());
					}
				}
			}

			fetchProjectWindow.SetAvailableProjectDates(projectDates.ToArray());
		}

		private void HandleStatusMessage(string message)
		{
			fetchProjectWindow.UpdateStatus(message);
		}
	}
}
