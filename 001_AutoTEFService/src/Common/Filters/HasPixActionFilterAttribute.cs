/*
 * Blocks Pix actions when Pix credentials are not configured. Before each action it binds the
 * Settings section into ProductionSettings and throws WasNotRegisterClientPixException if HasPix
 * is false, so the action never runs.
 */
using AutoTEF.Service.Common.Exceptions;
using AutoTEF.Service.Common.Settings;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace AutoTEF.Service.Common.Filters
{
    public class HasPixActionFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var service = context.HttpContext.RequestServices;

            var config = service.GetService<IConfiguration>();
            var settings = new ProductionSettings();
            config.GetSection("Settings").Bind(settings);

            if (!settings.HasPix)
            {
                throw new WasNotRegisterClientPixException();
            }
        }
    }
}
