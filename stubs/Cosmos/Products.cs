// Stand-in for the BlastIQ project, user and product services, in process: data are files under the user's app data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Cosmos.Authentication;

namespace Cosmos.Products.Contracts
{
    public class UserAccount
    {
        public string AccountName { get; set; }
    }

    public class SPProjectNote
    {
        public string Content { get; set; }
        public DateTime CreatedTimestamp { get; set; }
        public UserAccount User { get; set; }
    }

    public class SiteProduct
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    public class UserService
    {
        public Task<UserAccount> ReadUserCurrentAccountAsync()
        {
            return Task.FromResult(new UserAccount { AccountName = CosmosAuthenticator.Instance.ActiveLogin?.UserName ?? Environment.UserName });
        }
    }

    public class ProjectService
    {
        public static string DataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CosmosStandIn"); }
        }

        internal static T Read<T>(string file) where T : new()
        {
            file = Path.Combine(DataFolder, file);
            if (!File.Exists(file))
            {
                return new T();
            }
            using (var stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public Task<SPProjectNote[]> ReadNotesAsync(Guid planId)
        {
            return Task.FromResult(Read<List<SPProjectNote>>("Plans/" + planId + "/Notes.xml").ToArray());
        }

        public async Task<SPProjectNote> PostNoteAsync(Guid planId, string content)
        {
            var note = new SPProjectNote { Content = content, CreatedTimestamp = DateTime.UtcNow, User = await new UserService().ReadUserCurrentAccountAsync() };
            List<SPProjectNote> notes = Read<List<SPProjectNote>>("Plans/" + planId + "/Notes.xml");
            notes.Add(note);
            string file = Path.Combine(DataFolder, "Plans", planId.ToString(), "Notes.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
            {
                new XmlSerializer(typeof(List<SPProjectNote>)).Serialize(stream, notes);
            }
            return note;
        }
    }

    public class ProductService
    {
        public Task<List<SiteProduct>> ReadSiteProductsAsync(Guid siteId)
        {
            return Task.FromResult(ProjectService.Read<List<SiteProduct>>("Sites/" + siteId + "/Products.xml"));
        }
    }

    public class CosmosClientFactory
    {
        public static CosmosClientFactory Instance { get; } = new CosmosClientFactory();
        public ProjectService ProjectService { get; } = new ProjectService();
        public UserService UserService { get; } = new UserService();
        public ProductService ProductService { get; } = new ProductService();
    }
}
