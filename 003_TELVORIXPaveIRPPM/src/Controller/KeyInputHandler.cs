/*
 * Buffers typed characters, clearing them after more than two seconds between keys, and raises
 * OnScreenCommand once the buffer exactly spells "screen"; HandleKey must be called once per
 * keystroke.
 */
using System;
using System.Text;

namespace TELVORIX.PaveIR.PPM.Controller
{
    internal class KeyInputHandler
    {
        private const long KEY_IDLE_TIMEOUT_MS = 2000;
        private DateTime _timeOfLastKey;
        private readonly StringBuilder _keyBuffer = new StringBuilder();

        public event EventHandler OnScreenCommand;

        public KeyInputHandler()
        {
            // Tick zero makes the first key always exceed the idle timeout, so input starts from
            // an empty buffer.
            this._timeOfLastKey = new DateTime(0);
        }

        public void HandleKey(char key)
        {
            var now = DateTime.Now;
            if ((now - this._timeOfLastKey).TotalMilliseconds > KEY_IDLE_TIMEOUT_MS)
            {
                this._keyBuffer.Clear();
            }

            this._timeOfLastKey = now;
            this._keyBuffer.Append(key);

            // The whole buffer must match, so a stray leading key blocks the match until an idle
            // pause clears it.
            if (this._keyBuffer.ToString() == "screen")
            {
                this.OnScreenCommand?.Invoke(this, EventArgs.Empty);
                this._keyBuffer.Clear();
            }
        }
    }
}
