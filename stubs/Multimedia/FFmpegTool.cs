// Stand-in for the maker's decoder library: runs Debian's ffmpeg/ffprobe on a file or on a
// caller's stream, which is fed to the tool's standard input.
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
		/// The tool's name for the input: the caller's stream when there is one, else the file.
		/// </summary>
		internal static string Input(string fileName, IStream source)
		{
			return source != null ? "pipe:0" : "\"file:" + fileName.Replace("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// Runs tool and gives what it wrote to its standard output, or null when it failed.
		/// </summary>
		internal static byte[] Run(string tool, string arguments, IStream source, out string errors)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(tool, arguments);
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardInput = true;
			startInfo.RedirectStandardOutput = true;
			startInfo.RedirectStandardError = true;
			using (Process process = Process.Start(startInfo))
			{
				Task<string> errorText = process.StandardError.ReadToEndAsync();
				Task feeding = Task.Run(() => Feed(source, process.StandardInput.BaseStream));
				MemoryStream output = new MemoryStream();
				process.StandardOutput.BaseStream.CopyTo(output);
				process.WaitForExit();
				feeding.Wait();
				errors = errorText.Result;
				return process.ExitCode == 0 ? output.ToArray() : null;
			}
		}

		/// <summary>
		/// Writes the caller's stream to the tool's input; a file's tool gets an empty input.
		/// </summary>
		private static void Feed(IStream source, Stream input)
		{
			byte[] buffer = new byte[65536];
			IntPtr read = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				while (source != null)
				{
					source.Read(buffer, buffer.Length, read);
					int count = Marshal.ReadInt32(read);
					if (count == 0)
					{
						break;
					}
					input.Write(buffer, 0, count);
				}
				input.Close();
			}
			catch (IOException)
			{
				// The tool stopped reading: it has what it needs.
			}
			finally
			{
				Marshal.FreeHGlobal(read);
			}
		}
	}
}
