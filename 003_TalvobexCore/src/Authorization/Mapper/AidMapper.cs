/*
 * Copies one EMV AID record from the TMS download into a pinpad SDK AidTable, field by field:
 * acquirer number, index, application id as hexadecimal data, label and brand id. Any failure,
 * including a null input, is logged through the platform logger and returns null rather than an
 * exception.
 */
using System;

using Talvobex.CrossPlatform;

using Pinpad.Sdk.PinpadProperties;

using Tms.Sdk.Download.Tags;

namespace Talvobex.Core.Authorization.Mapper
{
    internal class AidMapper
    {
        public static string PinpadModel = string.Empty;
        public static string SpecVersion = string.Empty;

        public static Pinpad.Sdk.AidTable Get(Aid aid)
        {
            try
            {
                if (aid == null)
                {
                    // This throw only routes a null argument into the catch below, so callers get
                    // null and a log line, not this exception.
                    throw new ArgumentNullException(nameof(aid));
                }

                var pinpadAid = new Pinpad.Sdk.AidTable();

                pinpadAid.TAB_ACQ.Value = aid.AcquirerNumber;
                pinpadAid.TAB_RECIDX.Value = aid.ApplicationIdIndex;
                pinpadAid.T1_AID.Value = new HexadecimalData(aid.ApplicationId);
                pinpadAid.T1_LABEL.Value = aid.ApplicationName;
                pinpadAid.T1_BRANDID.Value = aid.TefBrandId;
                return pinpadAid;
            }
            catch (Exception ex)
            {
                CrossPlatformController.Logger.Error($"Erro mapper aid for pinpad: { aid?.ApplicationId } - { aid?.ApplicationIdIndex } Message: { ex.Message }");
                return null;
            }
        }
    }
}
