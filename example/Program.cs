/*
 * Runs a single job named by the first command-line argument, parsing the remaining arguments as
 * the job's input and printing the result through Print. Each job calls either VerifyLicense or
 * UserMessage directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixbeza.IEC61131.LicenseUtil;
using UserMsg;

namespace Example
{
    /// <summary>
    /// Does a caller's part: the first argument names the job, the rest are its input, and the
    /// result is printed.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms dialogs, which several jobs open, need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            switch (args[0])
            {
                case "verify":
                    // The trial is allowed unless the third argument is exactly "notrial"; for
                    // example, "verify 5" passes true and "verify 5 notrial" passes false.
                    Print(VerifyLicense.VerifyLicenseByProductCode(UInt32.Parse(args[1]), args.Length < 3 || args[2] != "notrial"));
                    break;
                case "dialog":
                    Print(VerifyLicense.VerifyLicenseDialog(UInt32.Parse(args[1])));
                    break;
                case "read":
                    byte[] data = VerifyLicense.ReadLicenseData(UInt32.Parse(args[1]), UInt32.Parse(args[2]), UInt32.Parse(args[3]));
                    // Bytes print as dash-separated hex pairs; for example, 1 and 171 give
                    // "01-AB".
                    Print(data == null ? null : BitConverter.ToString(data));
                    break;
                case "write":
                    VerifyLicense.WriteLicenseData(UInt32.Parse(args[1]), UInt32.Parse(args[2]));
                    break;
                case "activate":
                    string installationID = "";
                    // Arguments after the product code become the activation arguments: "activate
                    // 7" passes an empty array, as ActByPhoneDialog does to get an ID, and
                    // "activate 7 CODE" passes one code.
                    Print(VerifyLicense.ActivationFunction(args.Skip(2).ToArray(), UInt32.Parse(args[1]), ref installationID));
                    Print(installationID);
                    break;
                case "units":
                    Print(VerifyLicense.GetUnitCount(UInt32.Parse(args[1]), args.Length > 2 && args[2] == "decrement"));
                    break;
                case "check":
                    Print(new UserMessage().CheckLicenseDialog(UInt32.Parse(args[1])));
                    break;
                case "startup":
                    new UserMessage().StartupMessage(args[1]);
                    Print("closed");
                    break;
                case "message":
                    // Each argument is split at its first '=' only, so "PostText=a=b" gives the
                    // value "a=b"; a repeated key makes ToDictionary throw.
                    Dictionary<string, object> parameters = args.Skip(2).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(kv => kv[0], kv => (object)kv[1]);
                    Print(new UserMessage().ShowMessage(Int32.Parse(args[1]), parameters));
                    break;
                case "messagedialog":
                    Print(new UserMessage().ShowMessageDialog(UInt32.Parse(args[1])));
                    break;
                default:
                    Console.WriteLine("unknown job: " + args[0]);
                    break;
            }
        }

        static void Print(object result)
        {
            // Strings are quoted so that an empty result shows as "", null prints as null, and
            // enums print their name, or the number for values such as 101.
            Console.WriteLine(result == null ? "null" : result is string ? "\"" + result + "\"" : result.ToString());
        }
    }
}
