/*
 * Prints whether LicenceUtils reports a valid licence. It then runs an empty form and attaches a
 * MessageTool to the form's window so that DeActivate writes to the console.
 */
namespace RalviNor.Hawkeye.Example
{
    using System;
    using System.Windows.Forms;

    using RalviNor.Hawkeye.Core.Utils;
    using RalviNor.Hawkeye.Utils.UI;

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Console.WriteLine("Valid licence: " + LicenceUtils.HasValidLicence);

            var tool = new MessageTool();
            tool.DeActivate += () => Console.WriteLine("DeActivate");

            var form = new Form();
            // HandleCreated fires once the window exists, so the tool attaches to a live handle.
            form.HandleCreated += (sender, e) => tool.AssignHandle(form.Handle);
            Application.Run(form);
        }
    }
}
