/*
 * Calls each static VerifyLicense entry point as a caller would while CodeMeter refuses access,
 * and checks the fallback each gives: an empty string, null, false, or CmAccess errors captured
 * through Driver.Printed.
 */
using System.Text.RegularExpressions;
using Ixbeza.IEC61131.LicenseUtil;
using Xunit;

namespace Tests
{
    /// <summary>Each job of VerifyLicense, as a caller runs it, against the refusing CodeMeter stand-in.</summary>
    public class VerifyLicenseTests
    {
        [Fact]
        public void VerifyFindsNoLicence()
        {
            // Both overloads give an empty string when no licence is found.
            Assert.Equal("", VerifyLicense.VerifyLicenseByProductCode(13));
            Assert.Equal("", VerifyLicense.VerifyLicenseByProductCode(13, false));
        }

        [Fact]
        public void DialogShowsAgainOnRetryAndGivesEmptyOnCancel()
        {
            int shown = 0;
            Driver.OnShown<VerifyLicenseForm>(
                form => { shown++; Driver.Click(form, "retryButton"); },
                form => { shown++; Driver.Click(form, "cancelButton"); });
            // Retry shows the form again and cancel ends with an empty string, so exactly two
            // showings are counted.
            Assert.Equal("", VerifyLicense.VerifyLicenseDialog(13));
            Assert.Equal(2, shown);
        }

        [Fact]
        public void ReadGivesNullAndNamesTheFailedCall()
        {
            string printed = Driver.Printed(() => Assert.Null(VerifyLicense.ReadLicenseData(5000521, 13, 2048)));
            Assert.Contains("CmAccess: Appropriate CmContainer not found.", printed);
        }

        [Fact]
        public void WriteStopsAtTheFailedAccess()
        {
            string printed = Driver.Printed(() => VerifyLicense.WriteLicenseData(102727, 13));
            Assert.StartsWith("CmAccess: Other error occurred:", printed);
        }

        [Fact]
        public void ActivationFailsWithTheRuntimeError()
        {
            string installationID = "";
            // installationID is passed by ref and receives the runtime error text when activation
            // returns false.
            Assert.False(VerifyLicense.ActivationFunction(new string[0], 13, ref installationID));
            Assert.StartsWith("error accessing CodeMeter runtime ", installationID);
        }

        [Fact]
        public void UnitCountTriesBothFirmCodesThenGivesNull()
        {
            string printed = Driver.Printed(() => Assert.Null(VerifyLicense.GetUnitCount(13, true)));
            // Two not-found messages are expected, one for each firm code tried before null is
            // returned.
            Assert.Equal(2, Regex.Matches(printed, "CmAccess: Appropriate CmContainer not found.").Count);
        }
    }
}
