// Stand-in for Windows Script Host's WshShell (COM, IWshRuntimeLibrary), which Mono lacks:
// CreateShortcut returns a shortcut whose Save writes a plain-text launcher file at its path.
using System.IO;

namespace IWshRuntimeLibrary
{
	public class WshShell
	{
		public object CreateShortcut(string path)
		{
			return new WshShortcut(path);
		}

		private class WshShortcut : IWshShortcut
		{
			public WshShortcut(string path)
			{
				FullName = path;
			}

			public string FullName { get; private set; }

			public string Description { get; set; }

			public string TargetPath { get; set; }

			public void Save()
			{
				File.WriteAllText(FullName, "[Desktop Entry]\nType=Application\nName=" + Path.GetFileNameWithoutExtension(FullName)
					+ "\nComment=" + Description + "\nExec=mono \"" + TargetPath + "\"\n");
			}
		}
	}
}
