// Stand-ins for the portal framework, its search service and the plug-in catalog library.
using System.Text.Json;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.SearchService.Entities;
using GALREVAN.PortalModules.Base.Business;
using Weikio.PluginFramework.Abstractions;

namespace Weikio.PluginFramework.Abstractions
{
    public interface IPluginCatalog { }

    public class PluginCatalog : IPluginCatalog { }
}

namespace GALREVAN.PortalModules.Base.Business
{
    public interface IPortalSettingService { }

    public class PortalSettingService : IPortalSettingService { }
}

namespace GALREVAN.Framework.Common
{
    public class TenantSettings
    {
        public string ApplicationId { get; set; }
    }

    public static class AutoMapperUtils
    {
        public static TDest AutoMap<TSource, TDest>(TSource source) => source.Adapt<TDest>();
    }
}

namespace GALREVAN.Framework.MvcModules
{
    public class ModuleViewModel
    {
        public Dictionary<string, string> ModuleConfig { get; set; }
    }

    public abstract class BaseModuleComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting) : ViewComponent
    {
        public abstract Task<IViewComponentResult> InvokeAsync(string moduleViewModel);

        protected Task<ModuleViewModel> Process(string moduleViewModel) => Task.FromResult(JsonSerializer.Deserialize<ModuleViewModel>(moduleViewModel));

        protected string GetMetaFieldValue(Dictionary<string, string> config, string name, string defaultValue) => config.GetValueOrDefault(name, defaultValue);

        protected string GetApplicationId() => tenantSetting.ApplicationId;

        protected string GetViewPath(ModuleViewModel viewModel, string module, string view) => $"~/Views/{module}/{view}";
    }
}

namespace GALREVAN.SearchService.Entities
{
    public class SearchDocumentFieldFilter
    {
        public string FieldName { get; set; }
        public string FilterValue { get; set; }
    }

    public class SearchDocumentQueryModel
    {
        public string ApplicationId { get; set; }
        public string ObjectType { get; set; }
        public List<SearchDocumentFieldFilter> FieldFilters { get; set; }
        public string Sort { get; set; }
    }

    public class SearchDocumentResponseModel
    {
        public string Id { get; set; }
        public string ObjectType { get; set; }
        public string Title { get; set; }
        public DateTime CreateOnDate { get; set; }
        public Dictionary<string, string> AdditionProperties { get; set; }
    }

    public class SearchDocumentResultModel
    {
        public List<SearchDocumentResponseModel> Content { get; set; }
    }
}

namespace GALREVAN.SearchService.Business
{
    public interface ISearchService
    {
        Task<SearchDocumentResultModel> FilterAsync(SearchDocumentQueryModel query);
    }

    // Loads the file on each search, so documents come fresh.
    public class JsonFileSearchService(string path) : ISearchService
    {
        public Task<SearchDocumentResultModel> FilterAsync(SearchDocumentQueryModel query)
        {
            var sortBy = typeof(SearchDocumentResponseModel).GetProperty(query.Sort[1..]);
            var docs = JsonSerializer.Deserialize<List<SearchDocumentResponseModel>>(File.ReadAllText(path))
                .Where(d => d.ObjectType == query.ObjectType && query.FieldFilters.Any(f =>
                    string.Equals(d.AdditionProperties.GetValueOrDefault(f.FieldName.Split('.')[^1]), f.FilterValue, StringComparison.OrdinalIgnoreCase)));
            docs = query.Sort[0] == '-' ? docs.OrderByDescending(sortBy.GetValue) : docs.OrderBy(sortBy.GetValue);
            return Task.FromResult(new SearchDocumentResultModel { Content = docs.ToList() });
        }
    }
}

namespace GALREVAN.OPACMVC
{
    public static class LibraryUrlExtensions
    {
        public static string BuildLibraryUrl(this SearchDocumentResponseModel doc, string objectType) => $"/library/{objectType}/{doc.Id}";
    }
}
