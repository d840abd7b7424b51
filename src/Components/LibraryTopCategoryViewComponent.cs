/*
 * Renders a module listing record collections chosen by codes in the module's "CollectionCodes"
 * setting. InvokeAsync builds the module view model and maps it to a TopCategoryViewModel. When
 * codes are present, it queries the search service for "filenet-record-collection" documents whose
 * code matches one of them. It stores a library link in each result's properties under "Href" and
 * passes the list to the resolved view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACMVC;
using GALREVAN.OPACModules.LibraryTopCategory.Models;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.SearchService.Business;
using GALREVAN.SearchService.Entities;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.OPACModules.LibraryTopCategory.Components
{
    public class LibraryTopCategoryViewComponent : BaseModuleComponent
    {
        private readonly ISearchService _searchService;

        public LibraryTopCategoryViewComponent(
            IServiceProvider serviceProvider,
            IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService,
            TenantSettings tenantSetting,
            ISearchService searchService) : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _searchService = searchService;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = await Process(moduleViewModel);
            var collectionCodesString = GetMetaFieldValue(viewModel.ModuleConfig, "CollectionCodes", "");

            var categoriesViewModel = AutoMapperUtils.AutoMap<ModuleViewModel, TopCategoryViewModel>(viewModel);

            if (!string.IsNullOrEmpty(collectionCodesString))
            {
                // Commas and semicolons both separate codes, and empty pieces are dropped, so
                // "a;,b" yields two codes. Whitespace is trimmed later, in BuildFieldFilters.
                var collectionCodes = collectionCodesString.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                var appId = GetApplicationId();
                var collSearch = new SearchDocumentQueryModel
                {
                    ApplicationId = appId,
                    ObjectType = "filenet-record-collection",
                    FieldFilters = BuildFieldFilters(collectionCodes),
                    Sort = "+CreateOnDate"
                };

                // The query's Sort value returns results ascending by CreateOnDate.
                var docs = (await _searchService.FilterAsync(collSearch)).Content.ToList();
                foreach (var doc in docs)
                {
                    var url = doc.BuildLibraryUrl("filenet-record-collection");
                    doc.AdditionProperties.Add("Href", url);
                }

                // With no configured codes this assignment is skipped, and Documents keeps
                // whatever the mapper set.
                categoriesViewModel.Documents = docs;
            }

            var viewPath = GetViewPath(viewModel, "LibraryTopCategory", "LibraryTopCategory.cshtml");

            return View(viewPath, categoriesViewModel);
        }

        /// <summary>
        /// Builds one filter on additionProperties.Code per code, with the value trimmed and
        /// lowercased, so " Maps " becomes "maps".
        /// </summary>
        private List<SearchDocumentFieldFilter> BuildFieldFilters(IEnumerable<string> collectionCodes)
        {
            return collectionCodes.Select(c =>
            {
                return new SearchDocumentFieldFilter
                {
                    FieldName = "additionProperties.Code",
                    FilterValue = c.Trim().ToLower()
                };
            }).ToList();
        }
    }
}
