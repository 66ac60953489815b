/*
 * Keeps the string array passed to its constructor and exposes it through Args without copying it.
 */
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Model {
    class CommandLineArgsProvider {
        public string[] Args { get; private set; }
        public CommandLineArgsProvider(string[] args) {
            Args = args;
        }
    }
}
