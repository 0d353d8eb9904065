/*
 * Wraps a file path as an IComFileProvider. Each OpenRead call opens the file anew and wraps the
 * FileStream in a private IStream adapter. The adapter forwards Read and Seek to that FileStream.
 * Stat reports only the length, and every writing, locking, committing or cloning member throws
 * NotSupportedException. Disposing the returned stream closes its file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Syromex.Multimedia;

namespace MediaInfoClient
{
	/// <summary>
	/// A caller's provider of a file's bytes: each OpenRead gives a new read-only stream.
	/// </summary>
	public class FileProvider : IComFileProvider
	{
		private readonly string path;

		public FileProvider(string path)
		{
			this.path = path;
		}

		public IStream OpenRead(int flags)
		{
			// The file opens here rather than in the constructor, so a missing or locked file
			// throws from OpenRead, not from new FileProvider. The flags argument is ignored.
			return new ReadStream(File.OpenRead(this.path));
		}

		private sealed class ReadStream : IStream, IDisposable
		{
			private readonly FileStream file;

			public ReadStream(FileStream file)
			{
				this.file = file;
			}

			public void Read(byte[] pv, int cb, IntPtr pcbRead)
			{
				// FileStream.Read may return fewer than cb bytes, and returns 0 at end of file.
				// That count is what reaches pcbRead, so a caller that loops until it reads 0 gets
				// the whole file.
				int read = this.file.Read(pv, 0, cb);
				// Under IStream rules, pcbRead may be null when the caller does not want the
				// count.
				if (pcbRead != IntPtr.Zero)
				{
					Marshal.WriteInt32(pcbRead, read);
				}
			}

			public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
			{
				// The cast works because STREAM_SEEK_SET, CUR and END are 0, 1 and 2, the same
				// values as SeekOrigin's Begin, Current and End.
				long position = this.file.Seek(dlibMove, (SeekOrigin)dwOrigin);
				if (plibNewPosition != IntPtr.Zero)
				{
					Marshal.WriteInt64(plibNewPosition, position);
				}
			}

			public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
			{
				// Only cbSize is filled in. The name, times and other fields keep their default
				// values, whatever grfStatFlag asks for.
				pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
				pstatstg.cbSize = this.file.Length;
			}

			public void Dispose()
			{
				this.file.Dispose();
			}

			// The stream is read-only.
			public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
			public void SetSize(long libNewSize) { throw new NotSupportedException(); }
			public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
			public void Commit(int grfCommitFlags) { throw new NotSupportedException(); }
			public void Revert() { throw new NotSupportedException(); }
			public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
			public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
			public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
		}
	}
}
