// Stand-in for the maker's decoder library: runs Debian's ffmpeg/ffprobe on a file or on a
// caller's stream, whose bytes are first saved to a temporary file that the tool then reads and
// that is deleted when the tool is done.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;

namespace Syromex.Multimedia
{
	internal static class FFmpegTool
	{
		/// <summary>
		/// Stands for the caller's stream in a tool's arguments until Run gives it its file.
		/// </summary>
		private const string SourceName = "<source>";

		/// <summary>
		/// The tool's name for the input: the caller's stream when there is one, else the file.
		/// </summary>
		internal static string Input(string fileName, IStream source)
		{
			return "\"file:" + (source != null ? SourceName : fileName.Replace("\"", "\\\"")) + "\"";
		}

		/// <summary>
		/// Runs tool and gives what it wrote to its standard output, or null when it failed.
		/// </summary>
		internal static byte[] Run(string tool, string arguments, IStream source, out string errors)
		{
			string sourceFile = source != null ? Path.GetTempFileName() : null;
			try
			{
				if (source != null)
				{
					Save(source, sourceFile);
					arguments = arguments.Replace(SourceName, sourceFile);
				}
				ProcessStartInfo startInfo = new ProcessStartInfo(tool, arguments);
				startInfo.UseShellExecute = false;
				startInfo.RedirectStandardInput = true;
				startInfo.RedirectStandardOutput = true;
				startInfo.RedirectStandardError = true;
				using (Process process = Process.Start(startInfo))
				{
					// The tool gets an empty input.
					process.StandardInput.Close();
					Task<string> errorText = process.StandardError.ReadToEndAsync();
					MemoryStream output = new MemoryStream();
					process.StandardOutput.BaseStream.CopyTo(output);
					process.WaitForExit();
					errors = errorText.Result;
					return process.ExitCode == 0 ? output.ToArray() : null;
				}
			}
			finally
			{
				if (sourceFile != null)
				{
					File.Delete(sourceFile);
				}
			}
		}

		/// <summary>
		/// Writes the caller's stream, from where it stands to its end, to a file.
		/// </summary>
		private static void Save(IStream source, string path)
		{
			byte[] buffer = new byte[65536];
			IntPtr read = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				using (FileStream file = File.Create(path))
				{
					while (true)
					{
						source.Read(buffer, buffer.Length, read);
						int count = Marshal.ReadInt32(read);
						if (count == 0)
						{
							break;
						}
						file.Write(buffer, 0, count);
					}
				}
			}
			finally
			{
				Marshal.FreeHGlobal(read);
			}
		}
	}
}
