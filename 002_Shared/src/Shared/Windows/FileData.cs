/*
 * Holds an immutable snapshot of one file-system entry, built from a WIN32_FIND_DATA record and
 * its full path. Times are stored in UTC, and the local-time properties convert them on each read.
 * Directory status, size and extension are derived from the stored fields.
 */
using System;
using System.IO;

namespace Shared.Windows
{
	public class FileData
	{
		#region 属性
		public FileAttributes Attributes { get; }
		/// <summary>
		/// An entry counts as a file whenever the Directory bit is clear, and IsDirectory is its
		/// exact opposite.
		/// </summary>
		public bool IsFile { get { return (Attributes & FileAttributes.Directory) == 0; } }
		public bool IsDirectory { get { return (Attributes & FileAttributes.Directory) != 0; } }
		#endregion
		#region 作成日時
		public DateTime CreationTimeUtc { get; }
		public DateTime CreationTime { get { return CreationTimeUtc.ToLocalTime(); } }
		#endregion
		#region アクセス日時
		public DateTime LastAccessTimeUtc { get; }
		public DateTime LastAccessTime { get { return LastAccessTimeUtc.ToLocalTime(); } }
		#endregion
		#region 最終更新日時
		public DateTime LastWriteTimeUtc { get; }
		public DateTime LastWriteTime { get { return LastWriteTimeUtc.ToLocalTime(); } }
		#endregion
		public long Length { get; }
		public string Name { get; }
		public string FullName { get; }
		/// <summary>
		/// Returns, for example, ".txt" for "a.txt" and an empty string for a name without a dot.
		/// </summary>
		public string Extension { get { return Path.GetExtension(Name); } }
		#region コンストラクタ
		internal FileData(ref string fullName, ref NativeMethods.WIN32_FIND_DATA findData)
		{
			this.Attributes = findData.dwFileAttributes;
			this.CreationTimeUtc = findData.ToCreationTimeUtc;
			this.LastAccessTimeUtc = findData.ToLastAccessTimeUtc;
			this.LastWriteTimeUtc = findData.ToLastWriteTimeUtc;
			// The size joins two 32-bit halves: a high part of 1 and a low part of 5 give
			// 4294967296 + 5 = 4294967301.
			this.Length = unchecked((((long)findData.nFileSizeHigh) << 32) + findData.nFileSizeLow);
			this.Name = findData.cFileName;
			this.FullName = fullName;
		}
		#endregion
		public override string ToString()
		{
			return this.FullName;
		}
	}
}
