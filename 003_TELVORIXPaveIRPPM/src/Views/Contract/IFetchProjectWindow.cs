/*
 * View contract for choosing projects to fetch. The controller set through Controller fills the
 * fleet, date, paver and project lists and reports status, and reads the two selection flags back
 * as filters. In UpdateStatus, progress defaults to -1 when only a message is passed.
 */
using System;
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.Controller;
using CybeNor.SDK.WCF.Contracts;
using TelvorixAccessFileFormat.SDK;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    public interface IFetchProjectWindow
    {
        bool IsBusy { get; set; }
        bool IsNotFetchedProjectsSelected { get; }
        bool IsShowDeletedProjectsSelected { get; }
        FetchProjectWindowController Controller { get; set; }
        MaffEntry[] AvailableFleets { get; set; }

        void UpdateStatus(string statusMessage, int progress = -1);
        void SetAvailableProjectDates(DateTime[] dates);
        void SetAvailablePavers(List<string> pavers);
        void DisplayAvailableProjects(ProjectInfo[] projects);
    }
}
