using System;
using System.Linq;
using Pinpad.Sdk;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.TypeCode;
using Talvobex.Platform.Desktop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoTEF.Tests
{
    /// <summary>Runs under stubs/pinpad/attach, which puts the stand-in pinpad on /dev/ttyPINPAD.</summary>
    public class DesktopPlatformTests
    {
        public const string Port = "/dev/ttyPINPAD";

        public DesktopPlatformTests()
        {
            DesktopInitializer.Initialize(false);
        }

        [Fact]
        public void The_finder_opens_the_listed_serial_port_and_the_provider_wraps_it_in_a_facade()
        {
            Assert.Contains(Port, CrossPlatformController.PinpadFinder.GetPortNames());

            var connection = CrossPlatformController.PinpadFinder.Find(Port);

            Assert.NotNull(connection);
            Assert.True(connection.IsOpen);
            Assert.Equal(CommunicationType.SerialPort, connection.CommunicationType);
            var facade = new PinpadFacade(PinpadConnectionProvider.GetAt(Port, null));
            Assert.Equal(Port, facade.Communication.ConnectionName);
            Assert.True(facade.Display.ShowMessage("AutoTEF", "pronto"));
        }

        [Fact]
        public void The_finder_gives_nothing_for_an_unlisted_or_ignored_port()
        {
            var finder = CrossPlatformController.PinpadFinder;
            Assert.Null(finder.Find("/dev/ttyNOPINPAD"));
            Assert.Throws<Pinpad.Sdk.Model.Exceptions.PinpadNotFoundException>(() => PinpadConnectionProvider.GetAt("/dev/ttyNOPINPAD", null));

            PinpadConnectionManager.ReleasePinpadConnection(Port);
            finder.AddIgnoredPort(Port);
            try
            {
                Assert.DoesNotContain(Port, finder.GetPortNames());
                Assert.Null(finder.Find(Port));
                Assert.DoesNotContain(Port, PinpadConnectionManager.GetActivePinpadConnectionList());
            }
            finally
            {
                finder.RemoveIgnoredPort(Port);
            }
        }
    }
}
