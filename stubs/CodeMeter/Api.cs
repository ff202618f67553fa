// Stand-in for the CodeMeter runtime API. The runtime, its licence server and its dongles can't
// be had here, so this stand-in always refuses: no container is ever found, and no key, serial
// number or setting gets past it. It holds only what VerifyLicense.cs uses.
using System;

namespace CodeMeter
{
    public enum ErrorCodes
    {
        ERR_NONE,
        ERR_ENTRY_NOT_FOUND,
        ERR_ITEM_NOT_FOUND,
        ERR_INVALID_HANDLE,
        ERR_PIO_NOT_AVAILABLE,
        ERR_KEYSOURCE_NOT_AVAILABLE
    }

    public enum CmAccessOption { DefaultOption, GetFirstAvailableEntry }

    public enum CmGetInfoOption
    {
        GetBoxInfo, GetBoxEntry, GetBoxEntry2, GetBoxStatus, GetEntryData,
        GetInternalEntryInfo, GetActLicenseInfo, GetActLicenseInfo2
    }

    public enum CmGetBoxesOption { FindAll }

    public enum GlobalProgrammingOption { ProgramRevocationInfo }

    public enum CmActLicenseControlOption { CreateActivationRequest, ApplyLicenseUpdate }

    public enum CmCryptOption { CreateRequestCode }

    /// <summary>The low values name a product item option type; the high bits are flags.</summary>
    [Flags]
    public enum CmCreateProductItemOptionOption : uint
    {
        PIO_TEXT = 0,
        PIO_DATA = 1,
        PIO_PROTECTED = 2,
        PIO_DATAEx = 3,
        PIO_DATA2K = 4,
        PIO_HIDDEN2K = 5,
        PO_UPDATE = 0x100,
        PIO_TERMINATE = 0x200,
        PIO_TYPE65536 = 0x400
    }

    public class HCMSysEntry
    {
    }

    public class CmBoxInfo
    {
        public uint BoxMask;
        public uint SerialNumber;
    }

    public class CmAccess
    {
        [Flags]
        public enum Option : uint { None = 0, AccessNetwork = 1, ExclusiveUpdateMode = 2 }

        public Option Ctrl;
        public uint FirmCode;
        public uint ProductCode;
        public CmBoxInfo BoxInfo;
    }

    public class CmAccess2
    {
        public CmAccess.Option Ctrl;
        public uint FirmCode;
        public uint ProductCode;
        public uint BoxMask;
        public uint SerialNumber;
    }

    public class CmBoxEntry
    {
        public uint DependencyPC;
    }

    public class CmBoxEntry2
    {
        public uint UnitCounter;
    }

    public class CmBoxStatus
    {
        [Flags]
        public enum Flags : uint { boxOpen = 1, StandardCmAct = 2, StandardAnyCmAct = 6 }

        public Flags Status;
    }

    public class CmEntryData
    {
        public uint Ctrl;
        public byte[] Data;
    }

    public class CmContainerData
    {
        public enum DefinedPioType : uint { PIO_TYPE_MASK = 0xFFFF }
    }

    public class CmInternalEntryInfo
    {
        public uint FirmItemReference;
        public uint ProductItemReference;
        public uint FirmItemType;
        public uint FirmUpdateCounter;
    }

    public class CmActLicenseInfo
    {
    }

    public class CmActLicenseInfo2
    {
        public string CmActId;
        public uint BoxMask;
        public uint SerialNumber;
    }

    public class CmActActivation
    {
        public string InstallationId;
    }

    public class CmCreatePioText
    {
        public string Text = "";
    }

    public class CmCreatePioUserData
    {
        public byte[] Data = new byte[256];
        public ushort DataLen;
    }

    public class CmCreatePioProtectedData : CmCreatePioUserData
    {
    }

    public class CmCreatePioExtendedProtectedData : CmCreatePioUserData
    {
        public ushort ExtType;
    }

    public class CmCreatePioSecretData : CmCreatePioExtendedProtectedData
    {
    }

    public class CmCreatePioHiddenData : CmCreatePioExtendedProtectedData
    {
    }

    public class CmCreatePioProductCode
    {
        public enum Option : uint { None = 0 }

        public Option TvbCtrl;
        public uint FirmItemReference;
        public uint ProductItemReference;
        public uint ProductCode;
    }

    public class CmProgramUpdateProductItem
    {
        public uint FirmItemReference;
        public uint ProductItemReference;
    }

    public class CmCreateItem
    {
        public uint FirmCode;
        public uint FirmItemType;
        public uint FirmUpdateCounter;
        public CmBoxInfo BoxInfoUser;
        public uint ProductCode;
    }

    public class CmBaseCrypt
    {
        [Flags]
        public enum Option : uint { None = 0 }

        public Option Ctrl;
        public uint EncryptionCodeOptions;
    }

    public class CmCrypt
    {
        public CmBaseCrypt BaseCrypt;
        public byte[] InitKey;
    }

    /// <summary>
    /// Every access is refused with ERR_ENTRY_NOT_FOUND. The calls that need a handle are never
    /// reached then, and answer as with no container.
    /// </summary>
    public class Api
    {
        private ErrorCodes lastError_ = ErrorCodes.ERR_NONE;

        /// <summary>
        /// In this stub, every access returns null and sets ERR_ENTRY_NOT_FOUND whatever codes are
        /// given, whereas the CodeMeter runtime returns a handle when a matching licence entry
        /// exists.
        /// </summary>
        public HCMSysEntry CmAccess(CmAccessOption option, CmAccess access)
        {
            lastError_ = ErrorCodes.ERR_ENTRY_NOT_FOUND;
            return null;
        }

        public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
        {
            lastError_ = ErrorCodes.ERR_ENTRY_NOT_FOUND;
            return null;
        }

        public ErrorCodes CmGetLastErrorCode()
        {
            return lastError_;
        }

        public string CmGetLastErrorText()
        {
            return lastError_.ToString();
        }

        public object CmGetInfo(HCMSysEntry entry, CmGetInfoOption option)
        {
            return null;
        }

        /// <summary>
        /// Always empty here, whereas the runtime lists the containers it can reach.
        /// </summary>
        public CmBoxInfo[] CmGetBoxes(HCMSysEntry entry, CmGetBoxesOption option)
        {
            return new CmBoxInfo[0];
        }

        public bool CmRelease(HCMSysEntry entry)
        {
            return false;
        }

        public bool CmCreateProductItemOption(HCMSysEntry entry, CmCreateProductItemOptionOption option, object data)
        {
            return false;
        }

        public byte[] CmCreateSequence(HCMSysEntry entry, GlobalProgrammingOption option, ref CmCreateItem item, CmProgramUpdateProductItem update)
        {
            return null;
        }

        public bool CmProgram(HCMSysEntry entry, GlobalProgrammingOption option, byte[] sequence)
        {
            return false;
        }

        /// <summary>
        /// Here no activation request is ever created: it gives false and a null answer.
        /// </summary>
        public bool CmActLicenseControl(HCMSysEntry entry, CmActLicenseControlOption option, CmActActivation request, out CmActActivation answer)
        {
            answer = null;
            return false;
        }

        public bool CmActLicenseControl(HCMSysEntry entry, CmActLicenseControlOption option, byte[] update)
        {
            return false;
        }

        public bool CmCrypt(HCMSysEntry entry, CmCryptOption option, CmCrypt crypt, byte[] data)
        {
            return false;
        }
    }
}
