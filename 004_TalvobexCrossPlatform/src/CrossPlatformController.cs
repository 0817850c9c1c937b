/*
 * Process-wide registry of platform services. Each interface field starts null and is read
 * directly by callers, so every service must be assigned before first use or the caller gets null.
 * IsInitialized and IsPdv are plain static flags that carry no logic of their own. Being static,
 * every setting is shared by the whole process.
 */
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.VersionAttribute;

namespace Talvobex.CrossPlatform
{
    public static class CrossPlatformController
    {
        public const short SystemNameLimitLength = 128;

        public static bool IsInitialized = false;

        public static ICrossPlatformThread CrossPlatformThread = null;

        public static IXmlSerializer XMLSerializer = null;

        public static IPinpadFinder PinpadFinder = null;

        public static IStopwatchController StopwatchController = null;

        public static ITextEncodingController TextEncodingController = null;

        public static ISendMailController SendMailController = null;

        public static IConfigurationController ConfigurationController = null;

        public static IStorageController StorageController = null;

        public static IEncryptionController EncryptionController = null;

        public static IPlatformInfo PlatformInformation = null;

        public static ILogger Logger = null;

        public static bool IsPdv = false; 
    }
}
