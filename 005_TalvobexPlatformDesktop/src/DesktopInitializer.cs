/*
 * Puts the desktop implementations into the shared static slots of CrossPlatformController and
 * PinpadConnectionManager and then marks the platform initialized. The static helpers create a
 * throwaway instance to do this, and InitializeSandbox first switches the host environment.
 */
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.Staging;

namespace Talvobex.Platform.Desktop
{
    /// <summary>
    /// Fills the CrossPlatformController services with the desktop implementations.
    /// </summary>
    public class DesktopInitializer : IInitializer
    {
        /// <summary>
        /// Reads the shared static flag, so it is true once any initializer has run, not only this
        /// instance.
        /// </summary>
        public bool Initialized => CrossPlatformController.IsInitialized;

        public void InitializePlatform(bool isPdv = false)
        {
            // Each call builds new instances and overwrites every slot, so initializing twice
            // replaces the services set earlier.
            CrossPlatformController.Logger = new DesktopLogger();
            CrossPlatformController.ConfigurationController = new DesktopConfigurationController();
            CrossPlatformController.PinpadFinder = new DesktopPinpadFinder();
            CrossPlatformController.CrossPlatformThread = new DesktopThread();
            CrossPlatformController.PlatformInformation = new DesktopPlatformInfo();
            CrossPlatformController.SendMailController = new DesktopSendMailController();
            CrossPlatformController.XMLSerializer = new DesktopXmlSerializer();
            CrossPlatformController.StopwatchController = new DesktopStopwatchController();
            CrossPlatformController.StorageController = new DesktopStorageController();
            CrossPlatformController.TextEncodingController = new DesktopTextEncodingController();
            PinpadConnectionManager.PinpadConnectionController = new DesktopPinpadConnectionController();
            CrossPlatformController.IsPdv = isPdv;
            // Set last, so the flag turns true only after every service slot has been filled.
            CrossPlatformController.IsInitialized = true;
        }

        public static void Initialize(bool isPdv)
        {
            new DesktopInitializer().InitializePlatform(isPdv);
        }

        /// <summary>
        /// Same services, with the servers of the sandbox environment.
        /// </summary>
        public static void InitializeSandbox(bool isPdv)
        {
            // Set before Initialize, and a later plain Initialize call does not reset it, so the
            // sandbox choice stays in effect.
            HostSettings.Environment = EnvironmentType.Sandbox;
            Initialize(isPdv);
        }
    }
}
