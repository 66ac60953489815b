/*
 * Three-valued enum naming the kinds of chart print output. The members have no explicit values,
 * so Line, KnownSpot and UnknownSpot take 0, 1 and 2 in declaration order, and Line is the default
 * value of a ChartPrintType field.
 */
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.ProjectMerger;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.UnitConversion;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using NLog;
using Ninject;
using WeifenLuo.WinFormsUI.Docking;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Data
{
    internal enum ChartPrintType
    {
        Line,
        KnownSpot,
        UnknownSpot
    }
}
