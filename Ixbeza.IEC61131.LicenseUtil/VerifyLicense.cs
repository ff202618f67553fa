/*
 * Looks up, reads, writes and activates CodeMeter licenses for a product code, through one shared
 * Api instance and two fixed firm codes: one for dongle containers and one for CodeMeter Act
 * entries. The lookup methods return "BoxMask-SerialNumber" for the container holding a matching
 * entry, or an empty string when none matches, so callers test for "" rather than null. Each
 * operation opens a handle with CmAccess or CmAccess2 and queries it with CmGetInfo; the two error
 * handlers print the runtime's last error to the console and release the handle they receive.
 * WriteLicenseData chains CmCreateProductItemOption, CmCreateSequence and CmProgram, and
 * ActivationFunction walks every container to create or apply a CodeMeter Act activation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using CodeMeter;

namespace Ixbeza.IEC61131.LicenseUtil
{
    /// <summary>
    /// All methods are static and share cmApi_ and the two firm-code fields, so the runtime's last
    /// error code read by the handlers is whatever the most recent call on cmApi_ left behind.
    /// </summary>
    public static class VerifyLicense
    {
        /// <summary>
        /// Same as the two-argument overload with includeTrial set to true, so trial Act licenses
        /// count as valid.
        /// </summary>
        public static string VerifyLicenseByProductCode(UInt32 productCode)
        {
            return VerifyLicenseByProductCode(productCode, true);
        }
        /// <summary>
        /// Tries the dongle firm code first and the Act firm code second; the first non-empty
        /// result wins. includeTrial reaches only the Act lookup, because the dongle lookup is
        /// always passed true.
        /// </summary>
        public static string VerifyLicenseByProductCode(UInt32 productCode, bool includeTrial)
        {
            string rval = ReadDLicenseID(dongleFirmCode_, productCode, true);
            if (rval != "") return rval.ToString();

            // look for CodeMeter Act Entries
            rval = ReadELicenseID(eLicFirmCode_, productCode, includeTrial);
            if (rval != "") return rval.ToString();

            return "";
        }
        /// <summary>
        /// Checks without trial licenses and, if none is found, shows VerifyLicenseForm. A Retry
        /// result re-runs the whole check recursively, so each retry adds a stack frame; any other
        /// dialog result returns "".
        /// </summary>
        public static string VerifyLicenseDialog(UInt32 productCode)
        {
            string rval = VerifyLicenseByProductCode(productCode, false);
            if (rval != "") return rval.ToString();
            
            VerifyLicenseForm form = new VerifyLicenseForm(productCode);
            if (form.ShowDialog() == DialogResult.Retry)
            {
                return VerifyLicenseDialog(productCode);
            }
            return "";
        }
        
        /// <summary>
        /// Opens the entry for FirmCode and ProductCode and returns the box info of its container,
        /// for example BoxMask 3 and SerialNumber 1234 give "3-1234". It returns "" when no entry
        /// or no box info is found.
        /// </summary>
        [STAThread]
        public static string ReadDLicenseID(UInt32 FirmCode, UInt32 ProductCode, bool includeTrial)
        {
            CmAccess2 accessData2 = new CmAccess2();

            // ORing keeps whatever Ctrl already holds and adds network access, so entries served
            // by a CodeMeter network server are found as well as local ones.
            accessData2.Ctrl |= CmAccess.Option.AccessNetwork;
            accessData2.FirmCode = FirmCode;
            accessData2.ProductCode = ProductCode;

            // CmAccess2 gives null when no matching entry exists; the method then skips straight
            // to returning "".
            HCMSysEntry hcmEntry = cmApi_.CmAccess2(
                CmAccessOption.DefaultOption, accessData2);
            if (hcmEntry != null)
            {
                // get information about the container

                CmBoxInfo CBI =
                    (CmBoxInfo)cmApi_.CmGetInfo(hcmEntry,
                    CmGetInfoOption.GetBoxInfo);
                if (CBI != null)
                {
                    return CBI.BoxMask.ToString() + "-" + CBI.SerialNumber.ToString();
                }
                // Reached only when box info could not be read; the handle is released before ""
                // is returned.
                cmApi_.CmRelease(hcmEntry);
            }
            return "";
        }

        /// <summary>
        /// Works like ReadDLicenseID but reads CodeMeter Act license info, so it only yields a
        /// result for entries that carry Act license data.
        /// </summary>
        [STAThread]
        public static string ReadELicenseID(UInt32 FirmCode, UInt32 ProductCode, bool includeTrial)
        {
            // connect to specified container
            CmAccess2 accessData2 = new CmAccess2();

            accessData2.Ctrl |= CmAccess.Option.AccessNetwork;
            accessData2.FirmCode = FirmCode;
            accessData2.ProductCode = ProductCode;

            HCMSysEntry hcmEntry = cmApi_.CmAccess2(
                CmAccessOption.DefaultOption , accessData2);
            if (hcmEntry != null)
            {
                // get license info
                CmActLicenseInfo2 license =
                    (CmActLicenseInfo2)cmApi_.CmGetInfo(hcmEntry,
                    CmGetInfoOption.GetActLicenseInfo2);
                if (license != null)
                {
                    // With includeTrial true, any license returns its mask and serial. With it
                    // false, a CmActId of exactly "0011" falls through to releasing the handle and
                    // returning "".
                    if (includeTrial == true || license.CmActId != "0011") // CmAct Id for Trial
                    {
                        return license.BoxMask.ToString() + "-" + license.SerialNumber.ToString();
                    }
                }
                cmApi_.CmRelease(hcmEntry);
            }
            return "";
        }

        /// <summary>
        /// Opens the first available entry for FirmCode and ProductCode, lists its Product Item
        /// Option data and returns the Data bytes of the first option whose type equals TypeCode.
        /// It returns null when access fails, when the list is empty or when no type matches.
        /// </summary>
        [STAThread]
        public static byte[] ReadLicenseData(UInt32 FirmCode, UInt32 ProductCode, UInt32 TypeCode)
        {
            byte[] byRetVal = null;
            UInt32 i;

            // connect to first container available
            CmAccess CA = new CmAccess();
            CA.Ctrl = CmAccess.Option.AccessNetwork;
            CA.FirmCode = FirmCode;
            CA.ProductCode = ProductCode;
            HCMSysEntry hcmEntry = cmApi_.CmAccess(
                CmAccessOption.GetFirstAvailableEntry, CA);
            if (hcmEntry == null)
            {
                // hcmEntry is null here, so the handler only prints the error and has nothing to
                // release.
                ReadErrorHandler("CmAccess", 1, hcmEntry);
                return byRetVal;
            }

            // get list of containers with Product Item Options
            CmEntryData[] EntryData =
                (CmEntryData[])cmApi_.CmGetInfo(hcmEntry, CmGetInfoOption.GetEntryData);
            // An empty option list is reported and the handler releases the handle before null is
            // returned.
            if (EntryData.Length == 0)
            {
                ReadErrorHandler("CmGetInfo (data)", 2,
                    hcmEntry);
                return byRetVal;
            }

            // output Product Item Options
            if (EntryData.Length == 0)
            {
                Console.WriteLine("No Product Item Options found!");
                return byRetVal;
            }
            else
            {
                for (i = 0; i < EntryData.Length; i++)
                {
                    // Ctrl holds more than the type, so only the bits under PIO_TYPE_MASK are
                    // compared; other flag bits in Ctrl do not prevent a match.
                    UInt32 Type = EntryData[i].Ctrl &
                        (UInt32)CmContainerData.DefinedPioType.PIO_TYPE_MASK;

                    if (TypeCode == Type)
                    {
                        return EntryData[i].Data;
                    }
                }
            }


            // release CmContainer
            cmApi_.CmRelease(hcmEntry);

            return byRetVal;
        }

        /// <summary>
        /// Prints a message for the runtime's last error code, prefixed with the step name passed
        /// in line. ERR_NONE returns at once without printing or releasing; every other code
        /// releases hcmEntry if it is not null.
        /// </summary>
        private static void ReadErrorHandler(string line, int ExitCode,
                        HCMSysEntry hcmEntry)
        {
            switch (cmApi_.CmGetLastErrorCode())
            {
                case ErrorCodes.ERR_NONE:
                    return;
                case ErrorCodes.ERR_ENTRY_NOT_FOUND:
                    Console.WriteLine("{0}: Appropriate CmContainer not found.", line);
                    break;
                case ErrorCodes.ERR_ITEM_NOT_FOUND:
                    Console.WriteLine("{0}: Appropriate entry not found.", line);
                    break;
                case ErrorCodes.ERR_INVALID_HANDLE:
                    Console.WriteLine("{0}: Handle invalid! CmDongle removed?",
                        line);
                    break;
                case ErrorCodes.ERR_PIO_NOT_AVAILABLE:
                    Console.WriteLine("{0}: No Product Item options found.", line);
                    break;
                default:
                    Console.WriteLine("{0}: Other error occurred: \"{1}\"",
                        line, cmApi_.CmGetLastErrorText());
                    break;
            }
            if (hcmEntry != null) cmApi_.CmRelease(hcmEntry);
        }

        /// <summary>
        /// Adds a 16-byte user-data Product Item Option with code 0 to the entry for FirmCode and
        /// ProductCode, then builds and runs a programming sequence. Each failing step reports
        /// through WriteErrorHandler and returns early.
        /// </summary>
        [STAThread]
        public static void WriteLicenseData(UInt32 FirmCode, UInt32 ProductCode)
        {
            UInt32 PIOCode, i;
            int PIOLen;
            bool bOk;
            CmCreateProductItemOptionOption PIO;
            HCMSysEntry hcmEntry;
            CmAccess CA = new CmAccess();

            CmCreatePioText CPT = new CmCreatePioText();
            CmCreatePioUserData CPUD = new CmCreatePioUserData();
            CmCreatePioProtectedData CPPD = new CmCreatePioProtectedData();
            CmCreatePioExtendedProtectedData CPEPD = new CmCreatePioExtendedProtectedData();
            CmCreatePioSecretData CPSD = new CmCreatePioSecretData();
            CmCreatePioHiddenData CPHD = new CmCreatePioHiddenData();

            Object data = new Object();

            CmProgramUpdateProductItem UPI = new CmProgramUpdateProductItem();
            CmCreateItem CI = new CmCreateItem();
            byte[] pbyProgramReply = null;
            bool bCmContentSlotIdentified = false;

            // data for internal license
            PIO = CmCreateProductItemOptionOption.PIO_DATA;
            // PIO is fixed to PIO_DATA and PIOLen to 16, the length of SampleData; the switch
            // below and the DataLen fields depend on these values.
            PIOCode = 0;
            Byte[] SampleData = new Byte[16];
            PIOLen = SampleData.Length;

            // connect to first Container
            CA.Ctrl = CmAccess.Option.AccessNetwork;
            CA.FirmCode = FirmCode;
            CA.ProductCode = ProductCode;
            // DefaultOption is used here, unlike the GetFirstAvailableEntry access in
            // ReadLicenseData.
            hcmEntry = cmApi_.CmAccess(
                CmAccessOption.DefaultOption, CA);
            if (hcmEntry == null)
            {
                WriteErrorHandler("CmAccess", 1, hcmEntry);
                return;
            }

            // get box info for CmCreateSequence
            CmBoxInfo BI =
                (CmBoxInfo)cmApi_.CmGetInfo(hcmEntry, CmGetInfoOption.GetBoxInfo);

            // boxEntry is read only for its DependencyPC flags, which are used when FirmCode is 0.
            CmBoxEntry boxEntry =
                (CmBoxEntry)cmApi_.CmGetInfo(hcmEntry,
                 CmGetInfoOption.GetBoxEntry);

            // get internal container entry data (non-PIO related)

            CmInternalEntryInfo[] IntEntry =
                (CmInternalEntryInfo[])cmApi_.CmGetInfo(hcmEntry,
                CmGetInfoOption.GetInternalEntryInfo);
            // IntEntry[0] supplies the item references, type and update counter used later, so an
            // empty list stops the method here.
            if (IntEntry.Length == 0)
            {
                WriteErrorHandler("CmGetInfo (InternalEntryData)", 4,
                    hcmEntry);
                return;
            }

            // check for Content Slots with same Content Code

            CmEntryData[] EntryData =
                (CmEntryData[])cmApi_.CmGetInfo(hcmEntry,
                CmGetInfoOption.GetEntryData);
            // The last error code is tested rather than the array length, so an entry with no
            // existing options still continues.
            if (cmApi_.CmGetLastErrorCode() != ErrorCodes.ERR_NONE)
            {
                WriteErrorHandler("CmGetInfo (EntryData, data)", 5, hcmEntry);
                return;
            }

            if (EntryData.Length > 0)
            {
                for (i = 0; i < EntryData.Length; i++)
                {
                    UInt32 Type = EntryData[i].Ctrl & (UInt32)CmContainerData.DefinedPioType.PIO_TYPE_MASK;
                    // A slot counts as matching when its masked type equals a single bit shifted
                    // left by PIO's numeric value and lies outside the PIO_DATAEx to PIO_HIDDEN2K
                    // range. The resulting flag chooses between the two terminate calls below.
                    if (Type == 1u << (int)(PIO))
                        if (!(Type >= (int)CmCreateProductItemOptionOption.PIO_DATAEx && Type <= (int)CmCreateProductItemOptionOption.PIO_HIDDEN2K))
                        {
                            bCmContentSlotIdentified = true;
                        }
                }
            }

            // create CUI/OPI (Partialy Delete/ Options Prepare Item) data

            String[] pSecretO = { CPT.Text };

            // Because PIO is PIO_DATA, the PIO_DATA case runs: the 16 bytes are copied into
            // CPUD.Data, DataLen becomes 16 and CPUD is the payload passed on.
            switch (PIO)
            {
                case CmCreateProductItemOptionOption.PIO_TEXT:
                    SampleData.CopyTo(pSecretO, 0);
                    data = CPT;
                    break;
                case CmCreateProductItemOptionOption.PIO_DATA:
                    SampleData.CopyTo(CPUD.Data, 0);
                    CPUD.DataLen = (UInt16)(PIOLen);
                    data = CPUD;
                    break;
                case CmCreateProductItemOptionOption.PIO_PROTECTED:
                    SampleData.CopyTo(CPPD.Data, 0);
                    CPPD.DataLen = (UInt16)(PIOLen);
                    data = CPPD;
                    break;
                case CmCreateProductItemOptionOption.PIO_DATAEx:
                    SampleData.CopyTo(CPEPD.Data, 0);
                    CPEPD.DataLen = (UInt16)(PIOLen);
                    CPEPD.ExtType = (UInt16)(PIOCode);
                    data = CPEPD;
                    break;
                case CmCreateProductItemOptionOption.PIO_DATA2K:
                    SampleData.CopyTo(CPHD.Data, 0);
                    CPHD.DataLen = (UInt16)(PIOLen);
                    CPHD.ExtType = (UInt16)(PIOCode);
                    data = CPHD;
                    break;
                case CmCreateProductItemOptionOption.PIO_HIDDEN2K:
                    SampleData.CopyTo(CPSD.Data, 0);
                    CPSD.DataLen = (UInt16)(PIOLen);
                    CPSD.ExtType = (UInt16)(PIOCode);
                    data = CPSD;
                    break;
                default:
                    Console.WriteLine("Unknown PIO type {0}", PIO);
                    // Environment.Exit ends the whole hosting process with code 3, not just this
                    // method.
                    Environment.Exit(3);
                    break;
            }

            CmCreatePioProductCode CPPC = new CmCreatePioProductCode();
            // With FirmCode 0, TvbCtrl takes the box entry's DependencyPC flags; any other firm
            // code clears it to 0.
            if (FirmCode == 0)
            {
                CPPC.TvbCtrl = (CmCreatePioProductCode.Option)boxEntry.DependencyPC;
            }
            else
            {
                CPPC.TvbCtrl = 0;
            }
            CPPC.FirmItemReference = IntEntry[0].FirmItemReference;
            CPPC.ProductItemReference = IntEntry[0].ProductItemReference;
            CPPC.ProductCode = ProductCode;


            // The PO_UPDATE call with CPPC, built from IntEntry[0]'s references and the product
            // code, is issued before the data option is added; a failure stops the method with
            // code 6.
            bOk = cmApi_.CmCreateProductItemOption(hcmEntry,
                CmCreateProductItemOptionOption.PO_UPDATE,
                CPPC);
            if (!bOk)
            {
                WriteErrorHandler("CmCreateProductItemOption (CM_CPIO_UPDATE)",
                    6, hcmEntry);
                return;
            }
            // Both branches OR PIO_TERMINATE into the type; only when no matching slot was found
            // is PIO_TYPE65536 also added.
            if (bCmContentSlotIdentified == true)
            {
                bOk = cmApi_.CmCreateProductItemOption(hcmEntry,
                    PIO | CmCreateProductItemOptionOption.PIO_TERMINATE, data);
                if (!bOk)
                {
                    WriteErrorHandler("CmCreateProductItemOption (CM_CPIO_TERMINATE)",
                        7, hcmEntry);
                    return;
                }
            }
            else
            {
                bOk = cmApi_.CmCreateProductItemOption(hcmEntry,
                    PIO | CmCreateProductItemOptionOption.PIO_TERMINATE |
                    CmCreateProductItemOptionOption.PIO_TYPE65536,
                    data);
                if (!bOk)
                {
                    WriteErrorHandler("CmCreateProductItemOption (CM_CPIO_TERMINATE)",
                        8, hcmEntry);
                    return;
                }
            }

            // create CUI/ODI (Create/Update Item = Options Definition Item) reply
            UPI.FirmItemReference =
                IntEntry[0].FirmItemReference;
            UPI.ProductItemReference =
                IntEntry[0].ProductItemReference;

            CI.FirmCode = FirmCode;
            CI.FirmItemType =
                IntEntry[0].FirmItemType;
            CI.FirmUpdateCounter =
                IntEntry[0].FirmUpdateCounter;
            CI.BoxInfoUser = BI;
            CI.ProductCode = ProductCode;

            // CmCreateSequence returns null on failure; otherwise its bytes are passed unchanged
            // to CmProgram with the same ProgramRevocationInfo option.
            pbyProgramReply =
                cmApi_.CmCreateSequence(hcmEntry,
                GlobalProgrammingOption.ProgramRevocationInfo,
                ref CI, UPI);
            if (pbyProgramReply == null)
            {
                WriteErrorHandler("CmCreateSequence", 9,
                    hcmEntry);
                return;
            }


            // execute (CmCreateSequence only prepares the operation)
            bOk = cmApi_.CmProgram(
                hcmEntry,
                GlobalProgrammingOption.ProgramRevocationInfo,
                pbyProgramReply);
            if (!bOk)
            {
                WriteErrorHandler("CmProgram", 10,
                    hcmEntry);
                return;
            }

            // release CmContainer
            cmApi_.CmRelease(hcmEntry);

            // No spaces surround the placeholders, so FirmCode 10 and ProductCode 20 print
            // "Entry10:20written successfully!".
            Console.WriteLine("Entry{0}:{1}written successfully!",
                FirmCode, ProductCode);
        }

        /// <summary>
        /// Same contract as ReadErrorHandler, with a different set of known codes:
        /// ERR_KEYSOURCE_NOT_AVAILABLE is reported here, while ERR_ENTRY_NOT_FOUND and
        /// ERR_PIO_NOT_AVAILABLE fall into the default branch.
        /// </summary>
        private static void WriteErrorHandler(string line, int ExitCode,
                        HCMSysEntry hcmEntry)
        {
            switch (cmApi_.CmGetLastErrorCode())
            {
                case ErrorCodes.ERR_NONE:
                    return;
                case ErrorCodes.ERR_ITEM_NOT_FOUND:
                    Console.WriteLine("{0}: Appropriate entry not found.", line);
                    break;
                case ErrorCodes.ERR_INVALID_HANDLE:
                    Console.WriteLine("{0}: Handle invalid! CmDongle removed?",
                        line);
                    break;
                case ErrorCodes.ERR_KEYSOURCE_NOT_AVAILABLE:
                    Console.WriteLine("{0}: Key source is not available.", line);
                    break;
                default:
                    Console.WriteLine("{0}: Other error occurred: \"{1}\"",
                        line, cmApi_.CmGetLastErrorText());
                    break;
            }
            if (hcmEntry != null) cmApi_.CmRelease(hcmEntry);
        }

        /// <summary>
        /// InstallationID carries the result text: the installation id of a new activation request,
        /// a status message, or an error message. With no args it creates an activation request;
        /// otherwise args[0] is applied as an activation code. It returns true on the first
        /// container where either succeeds.
        /// </summary>
        public static bool ActivationFunction(String[] args, UInt32 ProductCode, ref string InstallationID)
        {
            CmAccess2 CA = new CmAccess2();

            CA.Ctrl |= CmAccess.Option.AccessNetwork;
            // ExclusiveUpdateMode is requested together with network access for the first handle,
            // which is used only to list containers.
            CA.Ctrl |= CmAccess.Option.ExclusiveUpdateMode;

            HCMSysEntry cmHandle = cmApi_.CmAccess2(
                CmAccessOption.DefaultOption, CA);

            if (cmHandle == null)
            {
                InstallationID = "error accessing CodeMeter runtime " + cmApi_.CmGetLastErrorText();
                return false;
            }
            // With no containers, the error text is stored, the loop body never runs and the
            // method returns false.
            CmBoxInfo[] containers = cmApi_.CmGetBoxes(cmHandle, CmGetBoxesOption.FindAll);
            if (containers.Length == 0)
                InstallationID = "error getting list of containers from CodeMeter runtime " + cmApi_.CmGetLastErrorText();
            // The listing handle is released before the loop, which reuses cmHandle for each
            // container's own handle.
            cmApi_.CmRelease(cmHandle);

            for (int i = 0; i < containers.Length; i++)
            {
                CmAccess CA2 = new CmAccess();
                // Ctrl is assigned rather than ORed and no firm or product code is set, so this
                // handle addresses the container itself, given by BoxInfo, without network access.
                CA2.Ctrl = CmAccess.Option.ExclusiveUpdateMode;
                CA2.BoxInfo = containers[i];
                cmHandle = cmApi_.CmAccess(
                CmAccessOption.DefaultOption, CA2);
                if (cmHandle != null)
                {
                    var cmBox = (CmBoxStatus)cmApi_.CmGetInfo(
                        cmHandle,
                        CmGetInfoOption.GetBoxStatus);
                    // Only boxes whose status includes boxOpen are examined further.
                    if ((cmBox.Status & CmBoxStatus.Flags.boxOpen) == CmBoxStatus.Flags.boxOpen)
                    {
                        // Get the CodeMeter Act Status for this box
                        CmBoxStatus.Flags cmBoxStatus =
                            (cmBox.Status & CmBoxStatus.Flags.StandardAnyCmAct);

                        var cmBoxActData = (CmActLicenseInfo)cmApi_.CmGetInfo(
                            cmHandle,
                            CmGetInfoOption.GetActLicenseInfo);

                        if (cmBoxActData == null)
                        {
                            InstallationID = "error accessing CodeMeterAct License Info " + cmApi_.CmGetLastErrorText();

                        }
                        else if ((cmBoxStatus & CmBoxStatus.Flags.StandardCmAct) == CmBoxStatus.Flags.StandardCmAct)
                        {
                            // A third handle is opened on the same container, selected by BoxMask
                            // and SerialNumber, for the Act firm code and this product code.
                            // Activation calls go through this handle.
                            CmAccess2 CA3 = new CmAccess2();

                            CA3.Ctrl |= CmAccess.Option.AccessNetwork;
                            CA3.Ctrl |= CmAccess.Option.ExclusiveUpdateMode;

                            CA3.BoxMask = containers[i].BoxMask;            // mandatory
                            CA3.SerialNumber = containers[i].SerialNumber;  // optional

                            CA3.FirmCode = eLicFirmCode_;
                            CA3.ProductCode = ProductCode;

                            cmHandle = cmApi_.CmAccess2(
                                CmAccessOption.DefaultOption, CA3);

                            if (cmHandle == null)
                            {
                                InstallationID = "error accessing CodeMeterAct container directly " + cmApi_.CmGetLastErrorText();
                            }
                            else
                            {
                                cmBoxActData =
                                    (CmActLicenseInfo)cmApi_.CmGetInfo(cmHandle,
                                    CmGetInfoOption.GetActLicenseInfo);

                                if (cmBoxActData == null)
                                {
                                    InstallationID = "error accessing CodeMeterAct License Info " + cmApi_.CmGetLastErrorText();
                                }
                                else
                                {
                                    // An empty args means a new activation request; any argument
                                    // means applying an existing code.
                                    if (args.Count() == 0)
                                    {
                                        // create activation request
                                        CmActActivation actReq = new CmActActivation();

                                        CmActActivation actAns;
                                        // On success actAns holds the installation id. On failure
                                        // InstallationID keeps its previous text and the loop
                                        // moves on to the next container.
                                        if (cmApi_.CmActLicenseControl(cmHandle, CmActLicenseControlOption.CreateActivationRequest, actReq, out actAns))
                                        {
                                            InstallationID = actAns.InstallationId;

                                            cmApi_.CmRelease(cmHandle);

                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        // The activation code text is passed to the runtime as its
                                        // ASCII bytes.
                                        byte[] actCode = Encoding.ASCII.GetBytes(args[0]);

                                        if (!cmApi_.CmActLicenseControl(cmHandle, CmActLicenseControlOption.ApplyLicenseUpdate, actCode))
                                        {
                                            InstallationID = "Activation Code failed " + cmApi_.CmGetLastErrorText();
                                            return false;
                                        }
                                        InstallationID = "Activation Code applied.";
                                        return true;
                                    }

                                }
                            }

                        }
                    }
                }
                // release CmContainer
                cmApi_.CmRelease(cmHandle);
            }

            // Reached when no container succeeded; InstallationID holds the last error text set in
            // the loop, or its incoming value if none was set.
            return false;
        }

        /// <summary>
        /// Opens the first available entry for the firm and product code and returns its unit
        /// counter from CmBoxEntry2; it returns null only when the entry cannot be opened.
        /// </summary>
        public static UInt32? GetUnitCount(UInt32 FirmCode, UInt32 ProductCode, Boolean Decrement)
        {

            HCMSysEntry hcmEntry;

            CmAccess CA = new CmAccess();
            CA.Ctrl = CmAccess.Option.AccessNetwork;
            CA.FirmCode = FirmCode;
            CA.ProductCode = ProductCode;
            hcmEntry = cmApi_.CmAccess(CmAccessOption.GetFirstAvailableEntry, CA);
            if (hcmEntry == null)
            {
                ReadErrorHandler("CmAccess", 1, hcmEntry);
                return null;
            }

            // When Decrement is true, a CmCrypt CreateRequestCode call is made on the entry before
            // the counter is read, and its result is not checked.
            if (Decrement)
            {
                CmBaseCrypt CB = new CmBaseCrypt();
                // ORing None and 0u leaves the values unchanged, so Ctrl keeps its default and
                // EncryptionCodeOptions ends as 1u.
                CB.Ctrl |= CmBaseCrypt.Option.None;
                CB.Ctrl |= CmBaseCrypt.Option.None;

                CB.EncryptionCodeOptions |= 1u;
                CB.EncryptionCodeOptions |= 0u;
                CB.EncryptionCodeOptions |= 0u;
                CB.EncryptionCodeOptions |= 0u;
                CB.EncryptionCodeOptions |= 0u;

                CmCrypt cr = new CmCrypt();
                cr.BaseCrypt = CB;

                Byte[] initKey = new Byte[16];
                cr.InitKey = (Byte[])initKey.Clone();

                Byte[] data = new Byte[16];
                cmApi_.CmCrypt(hcmEntry, CmCryptOption.CreateRequestCode, cr, data);
            }

            // The counter is read after any crypt call, so with Decrement true the returned value
            // reflects the entry's state after that call.
            var boxEntry = (CmBoxEntry2)cmApi_.CmGetInfo(hcmEntry, CmGetInfoOption.GetBoxEntry2);

            return boxEntry.UnitCounter;
        }
        /// <summary>
        /// Tries the Act firm code first and falls back to the dongle firm code only when the first
        /// lookup returns null.
        /// </summary>
        public static UInt32? GetUnitCount(UInt32 ProductCode, Boolean Decrement)
        {
            UInt32? count = GetUnitCount(eLicFirmCode_, ProductCode, Decrement);
            if (!count.HasValue)
                count = GetUnitCount(dongleFirmCode_, ProductCode, Decrement);
            return count;

        }

        /// <summary>
        /// Prints len bytes as two-digit uppercase hex, with ", " between bytes and a line break
        /// after every 16th byte and after the last one. For example, bytes 0A FF 01 with len 3
        /// print "0A, FF, 01". A len of 0 prints nothing, and len must not exceed data.Length.
        /// </summary>
        private static void xDump(byte[] data, UInt32 len)
        {
            for (int i = 0; i < len; i++)
            {
                Console.Write(data[i].ToString("X02"));
                if (i < (len - 1))
                {
                    if ((i & 0xF) != 0xF)
                    {
                        Console.Write(", ");
                    }
                    else
                    {
                        Console.WriteLine();
                    }
                }
                else
                {
                    Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// This single Api instance is shared by all static methods here.
        /// </summary>
        private static Api cmApi_ = new Api();
        /// <summary>
        /// Firm code for dongle lookups, tried first by VerifyLicenseByProductCode and second by
        /// the two-argument GetUnitCount.
        /// </summary>
        private static UInt32 dongleFirmCode_ = 102727u;
        /// <summary>
        /// Firm code for CodeMeter Act lookups and activation, tried first by the two-argument
        /// GetUnitCount.
        /// </summary>
        private static UInt32 eLicFirmCode_ = 5000521u;
    }
}
