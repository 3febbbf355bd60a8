// Checking a Rhino 3D model file (.3dm) before it is imported: its signature and version.
using System.IO;
using System.Text;

namespace Galmevo.SPCommon.Imports.Rhino;

public class RhinoData
{
	private const string SIGNATURE = "3D Geometry File Format ";

	private RhinoData(string fileName, int version)
	{
		FileName = fileName;
		Version = version;
	}

	public string FileName { get; }

	public int Version { get; }

	public static RhinoData FromFile(string fileName)
	{
		try
		{
			using (var r = new BinaryReader(File.OpenRead(fileName)))
			{
				string header = Encoding.ASCII.GetString(r.ReadBytes(32));
				int version;
				if (!header.StartsWith(SIGNATURE) || !int.TryParse(header.Substring(SIGNATURE.Length).Trim(), out version))
					return null;
				return new RhinoData(fileName, version);
			}
		}
		catch (IOException)
		{
			return null;
		}
	}
}
