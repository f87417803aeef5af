/*
 * Platform hooks for dialling, email, maps and SMS, each returning a bool; maps take either
 * coordinate strings or a street address.
 */
using System.Collections.Generic;

namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformPhone
    {
        bool Dial(string sPhoneNumber);
    }

    public interface IPlatformEmail
    {
        bool SendEmail(List<string> oRecipients, string sSubject, string sBody);
    }

    public interface IPlatformMap
    {
        bool ShowMap(string sLatitude, string sLongitude);

        bool ShowMap(string sStreet, string sCity, string sState, string sZIP);
    }

    public interface IPlatformSMS
    {
        bool SendSMS(List<string> oRecipients, string sMessage);
    }
}
