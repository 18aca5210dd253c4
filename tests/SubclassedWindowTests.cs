/*
 * Checks that SubclassedWindow, once attached to a form's handle, raises SizeChanged for WM_SIZE
 * only, with itself as sender and null event data. It also checks that the event stops after
 * ReleaseHandle. Messages go through the Windows Forms internal dispatcher via reflection, so the
 * handler runs synchronously before each assertion.
 */
using OutlookPanel;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class SubclassedWindowTests
    {
        // Mono never sends WM_SIZE on a resize, so the test sends it through Mono's own message
        // dispatch, as Windows would.
        private static void Send(IntPtr handle, int msg)
        {
            Message m = Message.Create(handle, msg, IntPtr.Zero, IntPtr.Zero);
            object[] args = { m };
            // The dispatcher's SendMessage takes the Message by reference, hence MakeByRefType and
            // an args array holding it.
            typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI")
                .GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(Message).MakeByRefType() }, null)
                .Invoke(null, args);
        }

        [Fact]
        public void SizeChangedIsRaisedOnlyForWmSizeWhileAssigned()
        {
            const int WM_SIZE = 0x0005, WM_MOVE = 0x0003;
            using (Form form = new Form())
            {
                SubclassedWindow window = new SubclassedWindow();
                List<object> senders = new List<object>();
                window.SizeChanged += (sender, e) => { senders.Add(sender); Assert.Null(e); };
                window.AssignHandle(form.Handle);

                Send(form.Handle, WM_SIZE);
                Assert.Equal(new object[] { window }, senders);

                // WM_MOVE must add nothing, and after ReleaseHandle a WM_SIZE must not reach the
                // handler, so the list keeps its single entry.
                Send(form.Handle, WM_MOVE);
                window.ReleaseHandle();
                Send(form.Handle, WM_SIZE);
                Assert.Single(senders);
            }
        }
    }
}
