// The program's side of the cloud exchange: sign-in, blast files up and down, and vibration (AVM) domains, sites and jobs, kept in the cloud stand-in's folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Adapa.WinForms;
using Cosmos.Authentication;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Blis
{
	public class AVMDomainsListItem
	{
		public string GlobalID { get; set; }

		public string Name { get; set; }

		public bool Withdrawn { get; set; }

		public override string ToString() => Withdrawn ? Name + " (withdrawn)" : Name;
	}

	public class SiteData
	{
		public string GlobalID { get; set; }

		public string Name { get; set; }
	}

	public class SPBlisInterfaceMgr
	{
		private readonly IProgressStatusControl _Status;

		public SPBlisInterfaceMgr(IProgressStatusControl status) => _Status = status;

		// The main window owns the lists; under Mono, Form.ActiveForm can still be the sign-in dialog just closed, which would take the list down with it.
		internal IWin32Window Owner => _Status as IWin32Window ?? Form.ActiveForm;

		/// <summary>
		/// Every exchange in this file reads and writes files under the project service's data
		/// folder. Each subfolder is created on first use.
		/// </summary>
		public static string CloudFolder(string name)
		{
			string folder = Path.Combine(global::Cosmos.Products.Contracts.ProjectService.DataFolder, name);
			Directory.CreateDirectory(folder);
			return folder;
		}

		public static async Task<bool> LoginAsync(IWin32Window owner)
		{
			LoginResult result = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(owner);
			// An error status throws with the error message. Any other status that is not success
			// returns false.
			if (result.Status == LoginResultStatus.Error)
				throw new UnauthorizedAccessException(result.Error);
			return result.Status == LoginResultStatus.Success;
		}

		public void UploadBlastFile(SPBlast project)
		{
			// The name comes from the file name without its extension. If there is no file name,
			// the header title is used, and if that is empty, "Blast". A file of the same name in
			// the folder is overwritten.
			string name = string.IsNullOrEmpty(project.FileName) ? (project.FileHeader.Title.Length > 0 ? project.FileHeader.Title : "Blast") : Path.GetFileNameWithoutExtension(project.FileName);
			string target = Path.Combine(CloudFolder("BlastFiles"), name + SPBaseBlast.FILE_EXTENSION);
			File.WriteAllBytes(target, project.SaveFileShort());
			AppUtils.LogInfo("Blast file uploaded: " + target);
		}

		public byte[] DownloadBlastFile(out string fileName)
		{
			// Files are sorted by path, so the shown list and the chosen index refer to the same
			// file. A negative index means nothing was chosen.
			List<string> files = Directory.GetFiles(CloudFolder("BlastFiles"), "*" + SPBaseBlast.FILE_EXTENSION).OrderBy(f => f).ToList();
			int i = SPEditDialogs.Choose(Owner, "Blast files", files.Select(Path.GetFileNameWithoutExtension).ToList());
			if (i < 0)
			{
				fileName = null;
				return null;
			}
			fileName = Path.GetFileName(files[i]);
			return File.ReadAllBytes(files[i]);
		}
	}

	/// <summary>
	/// SelectDomain must run before PutBoundary, which writes to the domain it chose.
	/// GetDomainDetail fills Domain, which SubmitJob then reads.
	/// </summary>
	public class SPAvmServerMgr
	{
		private readonly SPBlisInterfaceMgr _Blis;

		public SPAvmServerMgr(SPBlisInterfaceMgr blis) => _Blis = blis;

		public AvmDomain Domain { get; private set; }

		private AVMDomainsListItem _Selected;

		private static string DomainsFolder => SPBlisInterfaceMgr.CloudFolder(Path.Combine("Avm", "Domains"));

		private static IEnumerable<XElement> DomainFiles()
		{
			// The folder is read anew on each enumeration. A file that is not well-formed XML is
			// skipped.
			foreach (string f in Directory.GetFiles(DomainsFolder, "*.xml"))
			{
				XElement e;
				try
				{
					e = XElement.Load(f);
				}
				catch (System.Xml.XmlException)
				{
					continue;
				}
				yield return e;
			}
		}

		public AVMDomainsListItem SelectDomain()
		{
			List<AVMDomainsListItem> items = DomainFiles().Select(e => new AVMDomainsListItem
			{
				GlobalID = (string)e.Attribute("GlobalID"),
				Name = (string)e.Attribute("Name") ?? "",
				Withdrawn = (bool?)e.Attribute("Withdrawn") ?? false,
			}).OrderBy(i => i.Name).ToList();
			// Withdrawn domains are listed too, marked by their ToString.
			int index = SPEditDialogs.Choose(_Blis?.Owner ?? Form.ActiveForm, "Vibration domains", items.Select(i => i.ToString()).ToList());
			_Selected = index < 0 ? null : items[index];
			return _Selected;
		}

		public void GetDomainDetail(AVMDomainsListItem item, bool showWithdrawnDomains, bool downloadBoundary)
		{
			// Domain is cleared first. It stays null when no file matches, or when the domain is
			// withdrawn and withdrawn domains are not wanted.
			Domain = null;
			XElement e = DomainFiles().FirstOrDefault(x => (string)x.Attribute("GlobalID") == item?.GlobalID);
			if (e == null || ((bool?)e.Attribute("Withdrawn") == true && !showWithdrawnDomains))
				return;
			// K and B take the fixed values shown when the file lacks them.
			var domain = new AvmDomain
			{
				GlobalID = item.GlobalID,
				Name = item.Name,
				Withdrawn = item.Withdrawn,
				K = (double?)e.Attribute("K") ?? 1140.0,
				B = (double?)e.Attribute("B") ?? 1.6,
			};
			if (downloadBoundary)
			{
				// Boundary points are separated by semicolons, and each is read by
				// T3DVector.Parse. Empty pieces are skipped.
				domain.Boundary.AddRange(((string)e.Element("Boundary") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(T3DVector.Parse));
			}
			Domain = domain;
		}

		public void PutBoundary(PolylineClass boundary)
		{
			if (_Selected == null || boundary == null)
				return;
			string file = Path.Combine(DomainsFolder, _Selected.GlobalID + ".xml");
			// A domain without a file gets a new one holding its ID and name. The boundary
			// replaces any earlier one, in the semicolon form GetDomainDetail reads.
			XElement e = File.Exists(file) ? XElement.Load(file) : new XElement("Domain", new XAttribute("GlobalID", _Selected.GlobalID), new XAttribute("Name", _Selected.Name));
			e.SetElementValue("Boundary", string.Join(";", boundary.CoordsList.Select(p => p.ToString())));
			e.Save(file);
		}

		public void SelectSite(out SiteData site)
		{
			string file = Path.Combine(SPBlisInterfaceMgr.CloudFolder("Avm"), "Sites.xml");
			List<SiteData> sites = File.Exists(file)
				? XElement.Load(file).Elements("Site").Select(s => new SiteData { GlobalID = (string)s.Attribute("GlobalID"), Name = (string)s.Attribute("Name") }).ToList()
				: new List<SiteData>();
			int index = SPEditDialogs.Choose(_Blis?.Owner ?? Form.ActiveForm, "Sites", sites.Select(s => s.Name).ToList());
			// A missing sites file gives an empty list. A cancelled choice gives null.
			site = index < 0 ? null : sites[index];
		}

		public string SubmitJob(SPBlast project, string fileName, byte[] projectFile, byte[] snapshot)
		{
			// Each job gets its own folder, named by a new GUID that is also returned as the job's
			// ID.
			string jobId = Guid.NewGuid().ToString();
			string folder = SPBlisInterfaceMgr.CloudFolder(Path.Combine("Avm", "Jobs", jobId));
			File.WriteAllBytes(Path.Combine(folder, "blast" + SPBaseBlast.FILE_EXTENSION), projectFile);
			if (snapshot != null)
				File.WriteAllBytes(Path.Combine(folder, "plan.png"), snapshot);
			// The domain ID comes from the domain fetched by GetDomainDetail. Failing that, it
			// comes from the project's AVM domain setting, and otherwise it is empty. The submit
			// time is local time in round-trip format.
			new XElement("Job", new XAttribute("ID", jobId), new XAttribute("File", fileName ?? ""), new XAttribute("Domain", Domain?.GlobalID ?? project.BlastHeader.CosmosSettings?.AvmDomainID?.ToString() ?? ""),
				new XAttribute("Submitted", DateTime.Now.ToString("o", CultureInfo.InvariantCulture)), new XAttribute("Status", "Submitted")).Save(Path.Combine(folder, "job.xml"));
			return jobId;
		}
	}
}
