// The portal's part: registers what the module needs; Pages/Index shows it.
using GALREVAN.Framework.Common;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.SearchService.Business;
using Weikio.PluginFramework.Abstractions;

// Builds a Razor Pages web host, registers four singletons in its container, maps the pages and
// then blocks, serving requests until shutdown.
var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
services.AddRazorPages();
services.AddSingleton<IPluginCatalog, PluginCatalog>();
services.AddSingleton<IPortalSettingService, PortalSettingService>();
// Registered as a ready-made instance, so each resolve returns this same object with ApplicationId
// "opac".
services.AddSingleton(new TenantSettings { ApplicationId = "opac" });
// The file path is joined to the content root, so it does not depend on the process working
// directory.
services.AddSingleton<ISearchService>(new JsonFileSearchService(Path.Combine(builder.Environment.ContentRootPath, "documents.json")));
var app = builder.Build();
app.MapRazorPages();
app.Run();
