// The products of a BlastIQ site, read from the cloud.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cosmos.Products.Contracts;

namespace Galmevo.SPCosmos.Services
{
    public static class ProductService
    {
        public static Task<List<SiteProduct>> GetProducts(Guid siteId)
        {
            return CosmosClientFactory.Instance.ProductService.ReadSiteProductsAsync(siteId);
        }
    }
}
