/*
 * Initializes the desktop platform before each test and checks that the pinpad finder returns null
 * for a port that is not listed. The assembly attribute makes every test in the assembly run one
 * at a time.
 */
using Talvobex.CrossPlatform;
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
        public void The_finder_gives_nothing_for_a_port_that_is_not_listed()
        {
            Assert.Null(CrossPlatformController.PinpadFinder.Find("/dev/ttyNOPINPAD"));
        }
    }
}
