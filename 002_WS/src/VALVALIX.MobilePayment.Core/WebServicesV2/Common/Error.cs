/*
 * Error block carried in V2 responses: a raw integer ID and a message, plus ValidatedID, which
 * maps the ID onto the known codes. ID is compared as an integer against these enum values, for
 * example by PayModel to decide success, so the explicit numbers must match what the server sends.
 */
using BririDex.Shared.Core.WebServices;
using System;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.Common
{
    public class Error : BaseJsonObject
    {
        /// <summary>
        /// Codes are grouped by range: 0 to 12 general and session, 101 to 110 account and
        /// merchant, 201 to 230 pump and SFC, then single codes from 301 up.
        /// </summary>
        public enum ErrorIDEnum
        {
            Unknown = -1,

            Success = 0,
            UnauthorizedAccess = 1,
            InputParameterNull = 2,
            DatabaseError = 3,
            SystemError = 4,

            InvalidMerchantId = 5,
            InvalidCustomerPIN = 6,

            UnableToFindSession = 7,
            SessionTimedOut = 8,

            StoreNotConfigured = 9,

            InvalidToken = 10,

            ErrorGettingCardNumber = 11,
            ErrorProcessingPayment = 12,

            InvalidEmailOrPin = 101,
            UnableToGetToken = 102,
            AccountLocked = 103,
            MerchantNotSetupForMobilePayment = 104,
            CustomerAccountNotActive = 105,
            CreditCardNotValidated = 106,
            CreditCardNotRegistered = 107,
            UserNotEnrolled = 108,
            MerchantNotEnabled = 109,
            RequestMerchantWasParentMerchant = 110,

            InvalidPumpId = 201,
            UnableToUpdatePumpId = 202,

            UnableToConnectToSFC = 210,
            ErrorSendingReserveCommandToSFC = 211,
            ErrorReceivingReserveResponseFromSFC = 212,

            ErrorSendingAuthorizeCommandToSFC = 213,
            ErrorReceivingAuthorizeResponseFromSFC = 214,

            SFCResponseUnableToReservePump = 221,
            SFCResponseNotifyPumpCancel = 222,
            SFCResponseUnableToAuthorizeCard = 223,
            SFCResponseUnknownMessage = 230,

            InvalidDateFormat = 301,
            PreAuthMustBeIssues = 701,

            TransactionNotFound = 1101
        }

        public ErrorIDEnum ValidatedID
        {
            get
            {
                // Falls back to Unknown for any ID that is not listed: ID 13 gives Unknown, and ID
                // 1101 gives TransactionNotFound.
                if (Enum.IsDefined(typeof(ErrorIDEnum), this.ID))
                {
                    return (ErrorIDEnum)this.ID;
                }

                return ErrorIDEnum.Unknown;
            }
        }

        public int ID { get; set; }
        public string Message { get; set; }

        public Error()
        {
            // Starts at Unknown (-1) rather than 0, so an Error whose ID is never assigned does
            // not read as Success.
            this.ID = (int)ErrorIDEnum.Unknown;
        }
    }
}
