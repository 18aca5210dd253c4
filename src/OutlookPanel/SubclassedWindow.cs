/*
 * Listens to a native window's messages and raises SizeChanged each time a WM_SIZE message
 * arrives.
 */
using System.Windows.Forms;

namespace OutlookPanel
{
    internal sealed class SubclassedWindow : NativeWindow
    {
        public event System.EventHandler SizeChanged;

        protected override void WndProc(ref Message m)
        {
            // Default processing runs first, so handlers see the window already resized.
            base.WndProc(ref m);
            const int WM_SIZE = 0x0005;
            if (m.Msg == WM_SIZE)
            {
                OnSizeChanged();
            }
        }

        private void OnSizeChanged()
        {
            if (SizeChanged != null)
            {
                SizeChanged(this, null);
            }
        }
    }
}
