// Gives the products of the library the IDs of the same products in a BlastIQ site's product list.
using System;
using System.Collections.Generic;
using System.Linq;
using Cosmos.Products.Contracts;
using Galmevo.RMLibrary;

namespace Galmevo.SPCommon.Cosmos
{
    public static class CosmosProductLookup
    {
        // Each product of the library whose RID is a site product's code, or else whose name is a site product's name (ignoring case), gets that site product's ID; the library is saved where any ID changed.
        public static void SetCosmosId(IEnumerable<SiteProduct> siteProducts)
        {
            List<SiteProduct> products = (siteProducts ?? Enumerable.Empty<SiteProduct>()).ToList();
            RMXMLInterface library = RMLibraryMgr.GetDataInterface();
            List<RMResource> resources = library.AllResources().ToList();
            bool changed = false;
            foreach (RMResource resource in resources)
            {
                SiteProduct match = products.FirstOrDefault(p => string.Equals(p.Code, resource.RID, StringComparison.OrdinalIgnoreCase))
                    ?? products.FirstOrDefault(p => string.Equals(p.Name, resource.Name, StringComparison.OrdinalIgnoreCase));
                if (match != null && resource.CosmosID != match.Id)
                {
                    resource.CosmosID = match.Id;
                    changed = true;
                }
            }
            if (changed)
            {
                library.Save(resources);
            }
        }
    }
}
