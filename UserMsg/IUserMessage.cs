using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace UserMsg
{
    /// <summary>
    /// License message and dialog entry points used by the IEC 61131-3 tooling. The dialogs return
    /// DialogResult or uint codes for the caller to act on.
    /// </summary>
    public interface IUserMessage
    {
        /// <summary>
        /// Generates a license startup message with a start delay, 
        /// until a Write method appeared.
        /// </summary>
        /// <param name="CopyProtectionSystem">Parameter indicates the software 
        /// which is used as a copy protection system for MW-IEC. </param>
        void StartupMessage(string CopyProtectionSystem);

        /// <summary>
        /// Generates a message box with the specified text, caption, buttons and styles. Additionally a text
        /// can be appended to the specified text defined by a AxProtectorState code.
        /// </summary>
        /// <param name="AxProtectorErrorCode">AxProtector error code, whose error text has to be appended to 
        /// the message box text. </param>
        /// <param name="Parameters">Additional text parameters of the message box. Following options are 
        /// available to place additional messages in the text or caption:
        /// - PreText: String that shall be placed ahead of License error message. Example:
        ///			   "Preliminary message\n"\
        ///			   "Licence error:.."
        /// - PostText: String that shall be placed after License message. Example:
        ///			"License error:..\n"\
        ///			"FollowUp message."
        /// - BtnOk: To change text of OK button. Example:
        ///			"New button text"
        /// - BtnCancel: To change text of Cancel button. Example:
        ///			"New button text"
        /// - BtnYes: To change text of Yes button. Example:
        ///			"New button text"
        /// - BtnNo: To change text of No button. Example:
        ///			"New button text"
        /// - BtnRetry: To change Retry button. Example:
        ///			"New button text"\
        /// - BtnIgnore: To change Ignore button. Example:
        ///			"New button text"
        /// - BtnCustom1..5: Use this option to change text of
        ///			Custom buttons 1..5. If not used,
        ///			Custom buttons will not be displayed. 
        ///			Example:	"New button text"
        /// - Caption: To change the Caption of Message Box.
        ///		       Example:
        ///			"New caption text"
        /// - PostCaption: To merge some special message with 
        ///			the standard message box caption, use this
        ///			option. If no Caption parameter is given,
        ///			the default caption string will be appended
        ///			with the PostCaption parameter
        /// - AlertType: To change type of error caption. 
        ///			Example: "warning" or blank for "error"
        /// </param>
        DialogResult ShowMessage(int AxProtectorErrorCode, Dictionary<string, object> Parameters);

        /// <summary>
        /// Shows Ixbeza MotionWorks license message box
        /// </summary>
        /// <param name="idError"></param>
        uint ShowMessageDialog(uint idError);

        /// <summary>
        /// Shows license activation dialog.
        /// </summary>
        /// <param name="productCode"></param>
        uint CheckLicenseDialog(uint productCode);
    }
}
