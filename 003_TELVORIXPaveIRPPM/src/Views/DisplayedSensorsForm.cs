/*
 * Lets the user choose which sensors are shown, and converts between per-sensor visibility arrays
 * and a text list of hidden sensors. The constructor fills a checked list with one
 * DisplayedSensorCheckItem per entry of the given bool array, checked where that entry is true.
 * Checking or unchecking an item switches its text between the displayed and ignored strings. OK
 * copies the check states into Result and closes with DialogResult.OK. The static ConvertToString
 * overloads write hidden sensors as 1-based numbers and ranges such as "2-3; 5;", and the
 * ConvertToDisplayedSensorArray methods read that text back into the same visibility for the same
 * sensor count.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.Strings;

using NLog;

namespace TELVORIX.PaveIR.PPM.Views
{
    /*//-----------------------------------------*/
    /// <summary>
    /// For of that allows the user to select the ignored sensors.
    /// </summary>
    public partial class DisplayedSensorsForm : Form
    {
        private readonly static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Check states captured by the OK button. It stays null until OK is clicked, so callers
        /// should read Result only after the dialog returns DialogResult.OK.
        /// </summary>
        private bool[] result;

        /*//-----------------------------------------*/
        /// <summary>
        /// Represents an item in the <see cref="CheckedListBox"/>.
        /// </summary>
        private class DisplayedSensorCheckItem
        {
            /// <summary>
            /// Zero-based sensor position; ToString shows it plus one, so item 0 reads as sensor 1.
            /// </summary>
            private int index;
            private bool visible;

            public DisplayedSensorCheckItem(int index, bool initial)
            {
                this.index = index;
                this.visible = initial;
            }

            public override string ToString()
            {
                // The list box shows this text for the item, with index + 1 passed as the format
                // argument, so the label follows the visible flag kept by the ItemCheck handler.
                return string.Format(Strings.Strings.GetInstance().GetString(visible ? "SensorXDisplayed" : "SensorXIgnored"), index + 1);
            }

            public void setVisible(bool visible)
            {
                this.visible = visible;
            }
        }

        public bool[] Result
        {
            get { return result; }
        }

        /*//-----------------------------------------*/
        /// <summary>
        /// Initializes a new instance of <see cref="DisplayedSensorsForm"/>.
        /// An item will be added to the <see cref="CheckedListBox"/> for every entry in <paramref name="displayedSensors"/>.
        /// </summary>
        /// <param name="displayedSensors">One entry per sensor, true means visible.</param>
        public DisplayedSensorsForm(bool[] displayedSensors)
        {
            this.InitializeComponent();

            int i = 0;
            foreach (bool isVisible in displayedSensors)
            {
                DisplayedSensorCheckItem item = new DisplayedSensorCheckItem(i, isVisible);
                i++;
                this.checkedListBox1.Items.Add(item, isVisible);
            }
            // The handler is attached only after every item is added, so the initial checked
            // states set above do not pass through it.
            this.checkedListBox1.ItemCheck += new ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            this.Text = Strings.Strings.GetInstance().GetString("DisplayedSensorsFormCaption");
            button_OK.Text = Strings.Strings.GetInstance().GetString("Ok");
        }

        void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            DisplayedSensorCheckItem item = (DisplayedSensorCheckItem)checkedListBox1.Items[e.Index];
            // ItemCheck fires before the list stores the new state, so e.NewValue, not
            // GetItemChecked, gives the state being set.
            item.setVisible(e.NewValue == CheckState.Checked);
        }

        private void CheckBox_CheckStateChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Walks the array with three states: 0 while sensors are visible, 1 just after a single
        /// hidden sensor, 2 inside a run of two or more hidden sensors. Each number is written one
        /// step late, when index i is reached, which makes i the 1-based number of the previous
        /// sensor.
        /// </summary>
        public static string ConvertToString(DisplayedSensor[] array)
        {
            StringBuilder sb = new StringBuilder();
            
            int state = 0;
            for (int i = 0; i < array.Length; i++)
            {
                switch (state)
                {
                    case 0:
                        if (array[i].Visible)
                            continue;
                        else
                            state = 1;
                        break;
                    case 1:
                        if (!array[i].Visible)
                        {
                            // Second hidden sensor in a row: i is the 1-based number of the first
                            // one, so this opens a range.
                            sb.Append(i);
                            sb.Append("-");
                            state = 2;
                        }
                        else
                        {
                            // A single hidden sensor followed by a visible one is written on its
                            // own.
                            sb.Append(i);
                            sb.Append("; ");
                            state = 0;
                        }
                        break;
                    case 2:
                        if (array[i].Visible)
                        {
                            // Closes the range; i is the 1-based number of the last hidden sensor
                            // in it.
                            sb.Append(i);
                            sb.Append("; ");
                            state = 0;   
                        }
                        break;
                }
            }
            // A hidden run that reaches the end is closed with the array length, the 1-based
            // number of the last sensor. For example, visible, hidden, hidden, visible, hidden
            // gives "2-3; 5;". An empty or all-visible array gives an empty string.
            if (state > 0)
            {
                sb.Append(array.Length.ToString() + ";");
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Same encoding as the DisplayedSensor overload, with true meaning visible.
        /// </summary>
        public static string ConvertToString(bool[] array)
        {
            StringBuilder sb = new StringBuilder();

            int state = 0;
            for (int i = 0; i < array.Length; i++)
            {
                switch (state)
                {
                    case 0:
                        if (array[i])
                            continue;
                        else
                            state = 1;
                        break;
                    case 1:
                        if (!array[i])
                        {
                            sb.Append(i);
                            sb.Append("-");
                            state = 2;
                        }
                        else
                        {
                            sb.Append(i);
                            sb.Append("; ");
                            state = 0;
                        }
                        break;
                    case 2:
                        if (array[i])
                        {
                            sb.Append(i);
                            sb.Append("; ");
                            state = 0;
                        }
                        break;
                }
            }
            if (state > 0)
            {
                sb.Append(array.Length.ToString() + ";");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Starts with every sensor visible. It then hides the sensors named in ignoredSensors,
        /// which is read as ';'-separated groups, each a 1-based number or an "a-b" range.
        /// </summary>
        public static DisplayedSensor[] ConvertToDisplayedSensorArray(string ignoredSensors, int numberOfSensors)
        {
            DisplayedSensor[] result = new DisplayedSensor[numberOfSensors];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new DisplayedSensor(i) { Visible = true };
            }

            foreach (string m in ignoredSensors.Split(';'))
            {
                logger.Debug("  Found Sensor group '{0}'", m);
                string[] st = m.Split('-');
                if (st.Length == 1)
                {
                    // Only the first digit run in the group counts, so spaces and other text
                    // around it are ignored. A value of 0, or one above numberOfSensors, is
                    // skipped. A digit run too large for int makes int.Parse throw, and nothing
                    // here catches it.
                    Match match = System.Text.RegularExpressions.Regex.Match(st[0], @"(\d+)");
                    if(match.Success) {
                        int i = int.Parse(match.Groups[1].Value) - 1;
                        logger.Debug("    Group member value: {0}", i + 1);
                        if (i >= 0 && i < numberOfSensors)
                        {
                            result[i].Visible = false;
                            logger.Debug("    Sensor[{0}].Visible = false.", i);
                        }

                    }
                }
                else if (st.Length >= 2)
                {
                    // Parts after a second '-' are ignored.
                    Match m1 = System.Text.RegularExpressions.Regex.Match(st[0], @"(\d+)");
                    Match m2 = System.Text.RegularExpressions.Regex.Match(st[1], @"(\d+)");
                    if (m1.Success && m2.Success)
                    {
                        int sensor1 = int.Parse(m1.Groups[1].Value) - 1;
                        int sensor2 = int.Parse(m2.Groups[1].Value) - 1;
                        // The range end is clamped to the last sensor. A start past the end, or
                        // after the range end, leaves the loop empty. So "4-9" with 5 sensors
                        // hides sensors 4 and 5, while "5-3" hides nothing.
                        sensor2 = Math.Min(sensor2, numberOfSensors - 1);
                        logger.Debug("    Group member value1: {0}", sensor1 + 1);
                        logger.Debug("    Group member value2: {0}", sensor2 + 1);
                        // A range starting at 0 makes sensor1 -1, and the whole group is skipped.
                        // With zero sensors the clamp makes sensor2 -1, which skips every range.
                        if (sensor1 >= 0 && sensor2 >= 0)
                        {
                            for (int i = sensor1; i <= sensor2; i++)
                            {
                                result[i].Visible = false;
                                logger.Debug("    Sensor[{0}].Visible = false.", i);
                            }
                        }
                    }
                }
                else
                {
                    logger.Debug("    Group contains no members.");
                }
            }



            return result;
        }

        /// <summary>
        /// Same parsing as ConvertToDisplayedSensorArray, returning true for visible sensors. For
        /// example, "2-3; 5;" with 5 sensors yields true, false, false, true, false, which
        /// ConvertToString turns back into the same text.
        /// </summary>
        public static bool[] ConvertToDisplayedSensorArrayBool(string ignoredSensors, int numberOfSensors)
        {
            bool[] result = new bool[numberOfSensors];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = true;
            }

            foreach (string m in ignoredSensors.Split(';'))
            {
                logger.Debug("  Found Sensor group '{0}'", m);
                string[] st = m.Split('-');
                if (st.Length == 1)
                {
                    Match match = System.Text.RegularExpressions.Regex.Match(st[0], @"(\d+)");
                    if (match.Success)
                    {
                        int i = int.Parse(match.Groups[1].Value) - 1;
                        logger.Debug("    Group member value: {0}", i + 1);
                        if (i >= 0 && i < numberOfSensors)
                        {
                            result[i] = false;
                            logger.Debug("    Sensor[{0}].Visible = false.", i);
                        }

                    }
                }
                else if (st.Length >= 2)
                {
                    Match m1 = System.Text.RegularExpressions.Regex.Match(st[0], @"(\d+)");
                    Match m2 = System.Text.RegularExpressions.Regex.Match(st[1], @"(\d+)");
                    if (m1.Success && m2.Success)
                    {
                        int sensor1 = int.Parse(m1.Groups[1].Value) - 1;
                        int sensor2 = int.Parse(m2.Groups[1].Value) - 1;
                        sensor2 = Math.Min(sensor2, numberOfSensors - 1);
                        logger.Debug("    Group member value1: {0}", sensor1 + 1);
                        logger.Debug("    Group member value2: {0}", sensor2 + 1);
                        if (sensor1 >= 0 && sensor2 >= 0)
                        {
                            for (int i = sensor1; i <= sensor2; i++)
                            {
                                result[i] = false;
                                logger.Debug("    Sensor[{0}].Visible = false.", i);
                            }
                        }
                    }
                }
                else
                {
                    logger.Debug("    Group contains no members.");
                }
            }



            return result;
        }

        /*//-----------------------------------------*/
        /// <summary>
        /// OK-Button handler.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">Event arguments.</param>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // One entry per list item, in list order, true where checked. It matches the array
            // given to the constructor when the user changes nothing.
            bool[] result = new bool[checkedListBox1.Items.Count];
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                result[i] = checkedListBox1.GetItemChecked(i);
            }
            this.result = result;
            // Setting DialogResult makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void checkedListBox1_MouseMove(object sender, MouseEventArgs e)
        {

        }
    }
}
