using System;
using System.Reflection;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Shows product name, version and copyright of the running program.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            var assembly = Assembly.GetExecutingAssembly();
            // The assembly carries no copyright attribute when it is built without AssemblyInfo,
            // so the line then stays empty.
            var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            Text = Strings.Strings.GetInstance().GetString("Menu_Help_About");
            labelProductName.Text = Strings.Strings.GetInstance().GetString("PPMCaption");
            labelVersion.Text = "Version " + assembly.GetName().Version;
            labelCopyright.Text = copyright?.Copyright ?? string.Empty;
            labelFramework.Text = "CLR " + Environment.Version;
            buttonOK.Text = Strings.Strings.GetInstance().GetString("Ok");
        }
    }
}
