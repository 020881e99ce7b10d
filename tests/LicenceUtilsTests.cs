/*
 * Tests LicenceUtils.HasValidLicence against a licence file in the base directory. A missing file
 * counts as valid, while a made-up key or truncated XML counts as invalid. Each check reads the
 * property in a fresh AppDomain so it sees the file as the test just left it.
 */
namespace RalviNor.Hawkeye.Tests
{
    using System;
    using System.IO;

    using RalviNor.Hawkeye.Core.Options;
    using RalviNor.Hawkeye.Core.Utils;
    using Xunit;

    public class LicenceUtilsTests
    {
        private static readonly string FileName = Path.Combine(CoreApplicationOptions.FolderName, "hawkeye.licence.xml");

        [Fact]
        public void NoFileIsValid()
        {
            File.Delete(FileName);
            Assert.True(ReadInNewDomain());
        }

        [Fact]
        public void ForgedKeyOrBrokenXmlIsNotValid()
        {
            // Well-formed XML with an invented key, paired below with an unclosed fragment.
            var forged = "<Hawkeye><Name>A</Name><EMail>a@b.c</EMail><Key>" + Convert.ToBase64String(new byte[64]) + "</Key></Hawkeye>";
            foreach (var data in new[] { forged, "<Hawkeye><Name>A</Name>" })
            {
                File.WriteAllText(FileName, data);
                Assert.False(ReadInNewDomain());
            }

            File.Delete(FileName);
        }

        // The static constructor reads the file once per AppDomain.
        private static bool ReadInNewDomain()
        {
            // Copying the current setup gives the new domain the same base directory and therefore
            // the same file path.
            var domain = AppDomain.CreateDomain("licence", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(Read);
                // The callback cannot return a value across domains, so the result travels back
                // through domain data.
                return (bool)domain.GetData("valid");
            }
            finally
            {
                // Unloading discards the domain together with the licence state it read.
                AppDomain.Unload(domain);
            }
        }

        private static void Read()
        {
            AppDomain.CurrentDomain.SetData("valid", LicenceUtils.HasValidLicence);
        }
    }
}
