/*
 * Module view model that also carries the collection documents the top-category view lists.
 */
using System.Collections.Generic;
using GALREVAN.SearchService.Entities;
using GALREVAN.Framework.MvcModules;


namespace GALREVAN.OPACModules.LibraryTopCategory.Models
{
    public class TopCategoryViewModel : ModuleViewModel
    {
        public List<SearchDocumentResponseModel> Documents { get; set; }
    }
}
