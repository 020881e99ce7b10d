/*
 * Feeds window messages straight into MessageTool's WndProc through a subclass and counts
 * DeActivate raises. A left-button-down sent before subscribing and a right-button-down sent
 * afterwards must not count, so exactly one raise is expected.
 */
namespace RalviNor.Hawkeye.Tests
{
    using System;
    using System.Windows.Forms;

    using RalviNor.Hawkeye.Utils.UI;
    using Xunit;

    public class MessageToolTests
    {
        /// <summary>
        /// Win32 message IDs for left and right button down.
        /// </summary>
        private const int WM_LBUTTONDOWN = 513;
        private const int WM_RBUTTONDOWN = 516;

        [Fact]
        public void LeftButtonDownRaisesDeActivate()
        {
            using (var form = new Form())
            {
                var tool = new Probe();
                tool.AssignHandle(form.Handle);
                // With no handler attached, this send must not throw.
                tool.Send(WM_LBUTTONDOWN);

                var raised = 0;
                tool.DeActivate += () => raised++;
                tool.Send(WM_LBUTTONDOWN);
                tool.Send(WM_RBUTTONDOWN);
                tool.ReleaseHandle();

                Assert.Equal(1, raised);
            }
        }

        /// <summary>
        /// Exposes the protected WndProc and Handle so the test can deliver messages without a
        /// message loop.
        /// </summary>
        private class Probe : MessageTool
        {
            internal void Send(int msg)
            {
                var m = Message.Create(Handle, msg, IntPtr.Zero, IntPtr.Zero);
                WndProc(ref m);
            }
        }
    }
}
