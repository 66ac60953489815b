using System;
using System.IO;
using System.Windows.Forms;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Model.Properties;
using TELVORIX.PaveIR.PPM.Views.Contract;

using NLog;

using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Docking window containing <see cref="Controls.ColorMap"/> where the user can change the color settings. 
    /// </summary>
    public partial class ColourMapWindow : DockContent, IWindowProperties, IColorMapWindow
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both sets live as long as the window; DataMode only chooses which one UpdateSettings
        /// writes and GetProperties returns.
        /// </summary>
        private readonly ColourMapProperties _Properties = new ColourMapProperties();
        private readonly ThicknessMapProperties _thicknessProperties = new ThicknessMapProperties();

        /// <summary>
        /// Name of the file were the window properties are stored. 
        /// </summary>
        private readonly string m_PropertiesFileName = Path.Combine(Application.UserAppDataPath, @"..\ColorMapProperties.txt");

        /// <summary>
        /// Flags that properties must be read from the file on the next paint.
        /// </summary>
        private bool isReadPropertiesFromFileRequired = false;

        public ColourMapProperties Properties
        {
            get { return _Properties; }
        }

        public ThicknessMapProperties ThicknessProperties
        {
            get { return _thicknessProperties; }
        }

        /// <summary>
        /// Starts in thickness mode, so the constructor shows the thickness caption.
        /// </summary>
        private DataMode _dataMode = DataMode.Thickness;
        public DataMode DataMode
        {
            get { return _dataMode; }
            set
            {
                // Setting the mode always refreshes the caption and repaints, even when the value
                // is unchanged. Off the UI thread (the project loader) the refresh is queued to it
                // without waiting.
                _dataMode = value;
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(() => DataMode = _dataMode));
                    return;
                }
                setWindowCaption();
                Invalidate();
            }
        }

        /*//-----------------------------------------*/
        /// <summary>
        /// Initializes a new instance of <see cref="ColourMapWindow"/>.
        /// </summary>
        public ColourMapWindow()
        {
            InitializeComponent();
            ReadPropertiesFromFile(m_PropertiesFileName);
            setWindowCaption();
            logger.Info("ColourMapWindow instantiated.");
        }

        private void setWindowCaption()
        {
            // Invoke blocks the calling thread until the caption has been set on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    setWindowCaption();
                }));
                return;
            }
            var windowCaption = "";
            // A mode other than the two handled here leaves the caption empty.
            switch (_dataMode)
            {
                case DataMode.Temperature:
                    windowCaption = Strings.Strings.GetInstance().GetString("WindowName_ColorMap");
                    break;
                case DataMode.Thickness:
                    windowCaption = Strings.Strings.GetInstance().GetString("WindowName_ThicknessMap");
                    break;
            }

            var isVisible = Visible;
            // Only a changed caption is applied, so repeated calls don't hide and reshow the
            // window.
            if (windowCaption != this.Text)
            {
                // A visible window is hidden while Text and TabText change and shown again
                // afterwards; a hidden one stays hidden.
                if (isVisible)
                {
                    this.Hide();
                }
                this.Text = windowCaption;
                this.TabText = this.Text;
                if (isVisible)
                {
                    this.Show();
                }
            }
        }

        #region IWindowPropertiesClass Members

        public object GetProperties()
        {
            // Returns the property set of the current mode, or null for any other mode.
            switch (_dataMode)
            {
                case DataMode.Temperature:
                    return _Properties;
                case DataMode.Thickness:
                    return _thicknessProperties;
            }
            return null;
        }

        public String WindowDisplayName
        {
            get { return (Text); }
        }

        /// <summary>
        /// Raised only by UpdateSettings, after the stored limits change and before the map control
        /// receives them.
        /// </summary>
        public event EventHandler PropertiesChanged;

        #endregion

        /*//-----------------------------------------*/
        /// <summary>
        /// Writes the properties of the color map windows in a new file.
        /// </summary>
        /// <param name="fileName">Full path for the file.</param>
        public void PersistProperties(string fileName)
        {
            try
            {
                // StreamWriter replaces any existing file. Line order is the file format: the
                // reader goes by position and ignores the key, so both methods must stay in step.
                using (StreamWriter out_stream = new StreamWriter(fileName))
                {
                    out_stream.WriteLine("{0};{1}", "MaxTemperature", _Properties.MaxTemperature);
                    out_stream.WriteLine("{0};{1}", "MinTemperature", _Properties.MinTemperature);
                    out_stream.WriteLine("{0};{1}", "ColorScheme", _Properties.ColorScheme.Name);
                    out_stream.WriteLine("{0};{1}", "MinThickness", _thicknessProperties.MinThickness);
                    out_stream.WriteLine("{0};{1}", "MaxThickness", _thicknessProperties.MaxThickness);
                }
            }
            catch (Exception e)
            {
                // Write failures are only logged; the caller is not told.
                logger.Warn(e, "Could not persist ColorMapWindowProperties: ");
            }
        }

        /*//-----------------------------------------*/
        /// <summary>
        /// Reads the properties of the color map from a file.
        /// </summary>
        /// <param name="fileName">Full path to the file.</param>
        public void ReadPropertiesFromFile(string fileName)
        {
            try
            {
                using (StreamReader in_stream = new StreamReader(fileName))
                {
                    // The part after ';' is the value. A missing line (ReadLine gives null) or one
                    // without ';' throws; values read before that stay, the rest keep their
                    // defaults.
                    string line = in_stream.ReadLine().Split(';')[1];
                    _Properties.MaxTemperature = line;

                    line = in_stream.ReadLine().Split(';')[1];
                    _Properties.MinTemperature = line;

                    line = in_stream.ReadLine().Split(';')[1];
                    // Any scheme name other than "Iron" falls back to Rainbow.
                    _Properties.ColorScheme = ColorScheme.Rainbow;
                    if (line == "Iron")
                    {
                        _Properties.ColorScheme = ColorScheme.Iron;
                    }

                    line = in_stream.ReadLine().Split(';')[1];
                    _thicknessProperties.MinThickness = line;

                    line = in_stream.ReadLine().Split(';')[1];
                    _thicknessProperties.MaxThickness = line;
                }
            }
            catch (Exception e)
            {
                logger.Warn(e, "Could not load ColorMapWindowProperties from file will use defaults. Exception: ");
            }
        }

        /*//-----------------------------------------*/
        /// <summary>
        /// Setting this here works, but it doesn't seem to be the proper way to do it.
        /// But DotNET Designer doesn't support overriding events for Docking forms, you have
        /// to instanciate them in the designer.
        /// </summary>
        /// <param name="e">Arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (isReadPropertiesFromFileRequired)
            {
                // Cleared before reading, so one request causes at most one read, even when the
                // read fails.
                isReadPropertiesFromFileRequired = false;
                ReadPropertiesFromFile(m_PropertiesFileName);
            }
            base.OnPaint(e);
        }

        /*//-----------------------------------------*/
        /// <summary>
        /// Updates the values of the ColorMap.
        /// </summary>
        /// <param name="tmin">Lower temperature.</param>
        /// <param name="tmax">Upper temperature.</param>
        /// <param name="colorScheme">Selected <see cref="ColorScheme"/></param>
        /// <param name="units">Selected units.</param>
        public void UpdateSettings(double tmin, double tmax, ColorScheme colorScheme, Model.Units units)
        {
            if (this.InvokeRequired)
            {
                // Re-runs on the UI thread; the caller (the project loader) does not wait for it.
                this.BeginInvoke(new MethodInvoker(() => this.UpdateSettings(tmin, tmax, colorScheme, units)));
                return;
            }

            colorMap1.DataMode = _dataMode;
            switch (_dataMode)
            {
                // In thickness mode colorScheme is not stored, yet it is still handed to the map
                // control below.
                case DataMode.Temperature:
                    _Properties.ColorSchemeValue = colorScheme;
                    _Properties.MinTemperatureValue = tmin;
                    _Properties.MaxTemperatureValue = tmax;
                    break;
                case DataMode.Thickness:
                    _thicknessProperties.MinThicknessValue = tmin;
                    _thicknessProperties.MaxThicknessValue = tmax;
                    break;
            }
            if (PropertiesChanged != null)
            {
                PropertiesChanged(this, EventArgs.Empty);
            }

            colorMap1.Units = units;
            // In thickness mode these receive the thickness limits despite their names.
            colorMap1.MinTemp = tmin;
            colorMap1.MaxTemp = tmax;
            colorMap1.ColorScheme = colorScheme;
            colorMap1.Invalidate();
        }
    }
}
