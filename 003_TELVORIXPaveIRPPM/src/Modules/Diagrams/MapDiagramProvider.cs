/*
 * Enumerates the map tile sources that the map diagram can choose between. Each member carries a
 * DescriptionAttribute string, which code reading the attribute through reflection can use in
 * place of the member name. The underlying values are 0, 1 and 2, so Google is the default.
 */
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Model.Properties;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.UnitConversion;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Views.Events;
using TELVORIX.PaveIR.PPM.Views.GeoCoordinateInput;
using NLog;
using Ninject;
using WeifenLuo.WinFormsUI.Docking;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    public enum MapDiagramProvider
    {
        [Description("MD_ProviderGoogle")]
        Google,
        [Description("MD_ProviderOSM")]
        OSM,
        [Description("MD_ProviderGsiJapan")]
        GSI_Japan
    }
}
