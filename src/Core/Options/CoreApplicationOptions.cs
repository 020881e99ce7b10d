/*
 * Exposes the current AppDomain's base directory, which the licence tests use to place their file.
 */
namespace RalviNor.Hawkeye.Core.Options
{
    using System;

    internal static class CoreApplicationOptions
    {
        internal static string FolderName
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }
    }
}
