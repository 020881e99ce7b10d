namespace RalviNor.Hawkeye.Tests
{
    using System;
    using System.Windows.Forms;

    using RalviNor.Hawkeye.Utils.UI;
    using Xunit;

    public class MessageToolTests
    {
        [Fact]
        public void LeftButtonDownRaisesDeActivate()
        {
            using (var form = new Form())
            {
                var tool = new Probe();
                tool.AssignHandle(form.Handle);
                tool.Send(513);

                var raised = 0;
                tool.DeActivate += () => raised++;
                tool.Send(513);
                tool.Send(516);
                tool.ReleaseHandle();

                Assert.Equal(1, raised);
            }
        }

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
