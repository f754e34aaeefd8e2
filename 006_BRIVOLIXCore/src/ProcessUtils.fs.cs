/*
 * Finds executables by searching the current directory and then each PATH entry for the bare name
 * and the name with each extension. findFilesOnPath filters the paths produced by candidatePaths
 * through File.Exists. tryFindFileOnPath takes the first match, and findOneOfFilesOnPath tries
 * several names in list order. Calling setUpPath first makes later searches include the extra
 * macOS directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
	[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
	public static partial class ProcessUtils
	{
		public static void setUpPath()
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				string currentPath = Environment.GetEnvironmentVariable("PATH");
				// Prepending puts these directories ahead of the existing entries.
				string value = "/usr/local/bin:/usr/local/share/dotnet:" + currentPath;
				Environment.SetEnvironmentVariable("PATH", value);
			}
		}

		public static IEnumerable<string> findFilesOnPath(string filename)
		{
			string[] array = new string[]
			{
				Environment.CurrentDirectory
			};
			// The current directory comes first, so a match there wins over any PATH entry.
			array = ArrayModule.Append<string>(array, Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator, StringSplitOptions.None));
			string pathExtVariable = Environment.GetEnvironmentVariable("PATHEXT");
			string[] source;
			// Without PATHEXT, a fixed extension list is chosen by platform.
			if (pathExtVariable == null)
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					source = ".COM;.EXE;.BAT".Split(';', StringSplitOptions.None);
				}
				else
				{
					source = ".exe;.sh".Split(';', StringSplitOptions.None);
				}
			}
			else
			{
				source = pathExtVariable.Split(';', StringSplitOptions.None);
			}
			return SeqModule.Filter<string>(FSharpFunc<string, bool>.FromConverter(File.Exists), ProcessUtils.candidatePaths(filename, array, source));
		}

		/// <summary>
		/// The first file findFilesOnPath finds for the name, or None.
		/// </summary>
		public static FSharpOption<string> tryFindFileOnPath(string filename)
		{
			return SeqModule.TryHead<string>(ProcessUtils.findFilesOnPath(filename));
		}

		/// <summary>
		/// For "git" in "/usr/bin" with ".exe;.sh", this yields /usr/bin/git, then
		/// /usr/bin/git.exe, then /usr/bin/git.sh.
		/// </summary>
		private static IEnumerable<string> candidatePaths(string filename, string[] pathItems, string[] pathExt)
		{
			foreach (string pathItem in pathItems)
			{
				yield return Path.Combine(pathItem, filename);
				foreach (string extension in pathExt)
				{
					yield return Path.Combine(pathItem, filename + extension);
				}
			}
		}

		public static string findOneOfFilesOnPath(FSharpList<string> filenames)
		{
			FSharpOption<string> fSharpOption = ListModule.TryPick<string, string>(FSharpFunc<string, FSharpOption<string>>.FromConverter(ProcessUtils.tryFindFileOnPath), filenames);
			if (fSharpOption != null)
			{
				return fSharpOption.Value;
			}
			// The message lists every name that was tried.
			throw new Exception("Commands not found: " + string.Join(", ", filenames));
		}
	}
}
