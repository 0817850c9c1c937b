/*
 * Builds the web host with AddSlimLogger, controllers, AutoMapper profiles found from
 * MappingProfile's assembly and two singletons. It then calls UseInitializePlataform, adds the
 * logging and error-handling middlewares in that order, and maps the controllers before running.
 */
using AutoTEF.Service.Business;
using AutoTEF.Service.Extensions;
using AutoTEF.Service.Mappings;
using AutoTEF.Service.Middlewares;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddSlimLogger();
builder.Services.AddControllers();
builder.Services.AddAutoMapper(typeof(MappingProfile));
// One instance keeps the authorizer that api/Activate starts.
builder.Services.AddSingleton<IAuthorizationCore, AuthorizationCore>();
// A non-generic ILogger with one fixed category, for classes that ask for the plain interface.
builder.Services.AddSingleton<ILogger>(services => services.GetRequiredService<ILoggerFactory>().CreateLogger("AutoTEF.Service"));

var app = builder.Build();
app.UseInitializePlataform();
app.UseMiddleware<LogginMiddleware>();
app.UseMiddleware<ErrorHandlingMiddleware>();
app.MapControllers();
app.Run();

public partial class Program
{
}
