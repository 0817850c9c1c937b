/*
 * Configures the platform at startup from the Settings section and returns the builder for
 * chaining. When HasPix holds, the Pix credentials are exported as environment variables. The
 * platform is then initialized for either sandbox or production, passing the PDV flag. Host
 * settings for environment, split and host URI are applied afterwards.
 */
using AutoTEF.Service.Common.Settings;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Talvobex.CrossPlatform.Staging;
using Talvobex.Platform.Desktop;
using System;

namespace AutoTEF.Service.Extensions
{

    public static class InitializePlataformExtensions
    {

        public static IApplicationBuilder UseInitializePlataform(this IApplicationBuilder app)
        {
            var config = ((IConfiguration)app.ApplicationServices.GetService(typeof(IConfiguration)));

            var section = config.GetSection("Settings");
            var settings = new ProductionSettings();
            section.Bind(settings);

            if (settings.HasPix)
            {
                Console.WriteLine("PIX Ativado.");
                Environment.SetEnvironmentVariable("CLIENT_PIX_ID", settings.ClientPixId);
                Environment.SetEnvironmentVariable("CLIENT_PIX_SECRET_PATH", settings.ClientPixCertificationPath);
                Environment.SetEnvironmentVariable("CLIENT_PIX_NAME", settings.ClientPixName);
            }


            Console.WriteLine($"stage-env:{settings.IsSandbox}");
            Console.WriteLine($"IsPdv:{settings.IsPdv}");
            if (settings.IsSandbox)
            {
                DesktopInitializer.InitializeSandbox(settings.IsPdv);

                // The ITG environment is selected only inside the sandbox branch; IsItg is ignored
                // in production.
                if (settings.IsItg)
                {
                    HostSettings.Environment = EnvironmentType.ITG;
                }

            }
            else
            {
                DesktopInitializer.Initialize(settings.IsPdv);

            }

            // Only a true value is written, so a false setting leaves whatever HasSplit already
            // holds.
            if (settings.HasSplit)
            {
                HostSettings.HasSplit = settings.HasSplit;
            }

            // An empty or missing HostUri keeps the existing host.
            if (!string.IsNullOrEmpty(settings.HostUri))
            {
                HostSettings.HostUri = settings.HostUri;
            }

            return app;
        }
    }
}
