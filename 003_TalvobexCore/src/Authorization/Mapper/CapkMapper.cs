/*
 * Converts CAPK records in both directions between the pinpad SDK's CapkTable and the TMS Capk
 * type, turning byte data into hex strings and back. Both Get methods read the shared static
 * PinpadModel and SpecVersion, so these must be set before mapping. The pinpad-to-TMS direction
 * throws on null input. The TMS-to-pinpad direction logs any failure and returns null instead.
 */
using System;

using Talvobex.CrossPlatform;

using Pinpad.Sdk.Commands;
using Pinpad.Sdk.PinpadProperties;

using Tms.Sdk.Download.Tags;

namespace Talvobex.Core.Authorization.Mapper
{
    internal class CapkMapper
    {
        /// <summary>
        /// With the default empty strings, Contains finds neither marker, so the acquirer number is
        /// never overridden.
        /// </summary>
        public static string PinpadModel = string.Empty;
        public static string SpecVersion = string.Empty;

        private static string IngenicoIPP320Model = "iPP320";
        private static string BC108SpecVersion = "1.08";

        private const int AcquirerNumberForIPP320 = 4;

        public static Capk Get(Pinpad.Sdk.CapkTable capk)
        {
            Validate(capk);

            Capk tmsCapk = new Capk();

            // If the model contains "iPP320" and the spec contains "1.08", the acquirer is forced
            // to 4 and the table's own TAB_ACQ is ignored.
            tmsCapk.AcquirerNumber = PinpadModel.Contains(IngenicoIPP320Model) && SpecVersion.Contains(BC108SpecVersion) ?
                AcquirerNumberForIPP320 : capk.TAB_ACQ.Value.Value;

            tmsCapk.CapkIndexInTable = capk.TAB_RECIDX.Value;
            tmsCapk.RecordedIdentification = Pinpad.Sdk.HexadecimalController.FromBytes(capk.T2_RID.Value.Data);
            tmsCapk.CapkIndex = Pinpad.Sdk.HexadecimalController.FromBytes(capk.T2_CAPKIDX.Value.Data);
            tmsCapk.Exponent = Pinpad.Sdk.HexadecimalController.FromBytes(capk.T2_EXP.Value.Data);
            tmsCapk.Modulus = Pinpad.Sdk.HexadecimalController.FromBytes(capk.T2_MOD.Value.Data);
            tmsCapk.CheckSum = Pinpad.Sdk.HexadecimalController.FromBytes(capk.T2_CHECKSUM.Value.Data);

            // CheckSumStatus is set here only when the checksum hex is non-empty.
            if (!String.IsNullOrEmpty(tmsCapk.CheckSum))
            {
                tmsCapk.CheckSumStatus = true;
            }

            return tmsCapk;
        }

        /// <summary>
        /// Callers must check for null, because a null input or a failed conversion is logged and
        /// turned into a null result.
        /// </summary>
        public static Pinpad.Sdk.CapkTable Get(Capk capk)
        {
            try
            {
                Validate(capk);

                var pinpadCapk = new Pinpad.Sdk.CapkTable();

                pinpadCapk.TAB_ACQ.Value = PinpadModel.Contains(IngenicoIPP320Model) && SpecVersion.Contains(BC108SpecVersion) ?
                    AcquirerNumberForIPP320 : capk.AcquirerNumber;
                pinpadCapk.TAB_RECIDX.Value = capk.CapkIndexInTable;
                pinpadCapk.T2_RID.Value = new HexadecimalData(capk.RecordedIdentification);
                pinpadCapk.T2_CAPKIDX.Value = new HexadecimalData(capk.CapkIndex);

                // Lengths count bytes and hex uses two characters per byte, so an ExponentLength
                // of 3 keeps the first 6 characters; a too-short string throws and is caught
                // below.
                if (capk.ExponentLength != null && capk.ExponentLength > 0)
                    pinpadCapk.T2_EXP.Value = new HexadecimalData(capk.Exponent.Substring(0, capk.ExponentLength.Value * 2));
                else
                    pinpadCapk.T2_EXP.Value = new HexadecimalData(capk.Exponent);

                if (capk.ModulusLength != null && capk.ModulusLength > 0)
                    pinpadCapk.T2_MOD.Value = new HexadecimalData(capk.Modulus.Substring(0, capk.ModulusLength.Value * 2));
                else
                    pinpadCapk.T2_MOD.Value = new HexadecimalData(capk.Modulus);

                pinpadCapk.T2_CHKSTAT.Value = capk.CheckSumStatus;
                // When the status is false, CheckSum is ignored and a fixed string of zeros is
                // written.
                if (capk.CheckSumStatus)
                    pinpadCapk.T2_CHECKSUM.Value = new HexadecimalData(capk.CheckSum);
                else
                    pinpadCapk.T2_CHECKSUM.Value = new HexadecimalData("0000000000000000000000000000000000000000");
                return pinpadCapk;
            }
            catch (Exception ex)
            {
                // capk can be null here, because Validate throws inside the try.
                CrossPlatformController.Logger.Error($"Erro mapper capk for pinpad: { capk?.RecordedIdentification } - { capk?.CapkIndexInTable } Message: { ex.Message }");
                return null;
            }
        }

        private static void Validate(Pinpad.Sdk.CapkTable capk)
        {
            if (capk == null)
            {
                throw new ArgumentNullException(nameof(capk));
            }
        }

        private static void Validate(Capk capk)
        {
            if (capk == null)
            {
                throw new ArgumentNullException(nameof(capk));
            }
        }
    }
}
