/*
 * Wraps a FileInfo for one path plus a FileStream opened on demand. open sets the access mode
 * explicitly, while read, write and getMD5 open a stream themselves if none is open. Some failures
 * (construction, create, open, endOfFile) are recorded through setError as an error code plus
 * ERROR status. close drops both the stream and the FileInfo, so the handle cannot be used on the
 * file afterwards.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 簡易ファイルハンドラ
/// </summary>
public class FileHandle
{
	public enum E_AccessMode
	{
		READ = 0,
		WRITE,
		READ_AND_WRITE,
	}

	public enum E_Status
	{
		IDLE = 0,
		READING,
		COMPLETE,
		ERROR,
	}

	public enum E_ErrorCode
	{
		NONE = 0,
		NOT_FOUND,
		NOT_OPENED,
		ALREADY_EXIST,
		CANNOT_SET_EOF,
		UNKNOWN,
	}



	private E_Status eStatus = E_Status.IDLE;
	private E_ErrorCode eErrorCode = E_ErrorCode.NONE;

	private FileInfo fileInfo = null;
	private FileStream fileStrm = null;

	private string path = string.Empty;

	public FileHandle( string fileName )
	{
		path = fileName;
		eStatus = E_Status.IDLE;
		eErrorCode = E_ErrorCode.NONE;

		try
		{
			fileInfo = new FileInfo( path );
		}
		catch( Exception e )
		{
			DebugUtil.LogError( "DebugUtil : {0}", e.ToString() );
			setError( E_ErrorCode.UNKNOWN );
		}
	}

	public string FullPath
	{
		get
		{
			if( fileInfo != null )
			{
				return fileInfo.FullName;
			}
			else
			{
				return string.Empty;
			}
		}
	}
	public long FileSize
	{
		get
		{
			if( fileInfo != null )
			{
				return ( fileInfo.Exists ) ? fileInfo.Length : 0;
			}
			else
			{
				return 0;
			}
		}
	}

	public bool Exists
	{
		get
		{
			if( fileInfo != null )
			{
				return fileInfo.Exists;
			}
			else
			{
				return false;
			}
		}
	}

	public E_Status Status { get { return eStatus; } }

	public bool create()
	{
		if( fileInfo.Exists )
		{
			setError( E_ErrorCode.ALREADY_EXIST );
			return false;
		}

		// Creates an empty file and closes it at once. The FileInfo is rebuilt because FileInfo
		// caches file state, and the old instance would still report Exists as false.
		fileStrm = fileInfo.Create();
		fileStrm.Close();
		fileStrm = null;

		fileInfo = new FileInfo( path );
		return true;
	}

	public bool open( E_AccessMode mode = E_AccessMode.READ, bool isShare = false )
	{
		if( !fileInfo.Exists )
		{
			setError( E_ErrorCode.NOT_FOUND );
			return false;
		}

		FileAccess access = FileAccess.Read;
		switch( mode )
		{
		case E_AccessMode.READ           : access = FileAccess.Read;     break;
		case E_AccessMode.WRITE          : access = FileAccess.Write;    break;
		case E_AccessMode.READ_AND_WRITE : access = FileAccess.ReadWrite;break;
		}

		// isShare lets other handles read the file while this stream is open; without it,
		// FileInfo.Open locks others out.
		if( isShare )
		{
			fileStrm = fileInfo.Open( FileMode.Open, access, FileShare.Read );
		}
		else
		{
			fileStrm = fileInfo.Open( FileMode.Open, access );
		}

		return true;
	}

	public void close()
	{
		if( fileStrm != null ) fileStrm.Close();

		// After this, FullPath is empty, Exists is false and FileSize is 0; working on the file
		// again needs a new handle.
		fileStrm = null;
		fileInfo = null;
	}

	public byte[] read( int offset = 0, int size = 0 )
	{
		if( fileStrm == null )
		{
			fileStrm = fileInfo.OpenRead();
		}

		// Size 0 means the rest of the stream from offset, e.g. a 100-byte file with offset 4
		// reads 96 bytes. Offset 0 does not seek, so the read continues from the current position.
		if( size == 0 )
		{
			size = (int)fileStrm.Length - offset;
		}
		else if( size < 0 )
		{
			DebugUtil.LogError( "Invalid Read Size Under 0" );
			return null;
		}

		byte[] data = new byte[ size ];
		if( offset != 0 ) fileStrm.Position = offset;
		fileStrm.Read( data, 0, size );
		return data;
	}

	public int write( byte[] data, int offset = 0, int size = 0 )
	{
		if( fileStrm == null )
		{
			fileStrm = fileInfo.OpenWrite();
		}

		// Size 0 writes data from offset to its end; the return value is the byte count requested.
		if( size == 0 )
		{
			size = data.Length - offset;
		}
		else if( size < 0 )
		{
			DebugUtil.LogError( "Invalid Write Size Under 0" );
			return -1;
		}

		fileStrm.Write( data, offset, size );
		return size;
	}

	public bool remove()
	{
		bool bRtn = true;

		DebugUtil.Log( "FileHandle: remove file - " + path );

		try
		{
			fileInfo.Delete();
		}
		catch( Exception e )
		{
			DebugUtil.LogError( "FileHandle: " + e.ToString() );
			bRtn = false;
		}

		return bRtn;
	}

	public bool closeAndRemove()
	{
		if( fileStrm != null )
		{
			fileStrm.Close();
			fileStrm = null;
		}

		return remove();
	}

	public bool endOfFile()
	{
		if( fileStrm == null )
		{
			return false;
		}

		long pos = fileStrm.Position;
		bool bRtn = true;

		try
		{
			// Cuts the file at the current write position, dropping any bytes left over from
			// earlier, longer contents.
			fileStrm.SetLength( pos );
		}
		catch( Exception e )
		{
			setError( E_ErrorCode.CANNOT_SET_EOF );
			DebugUtil.LogError( "FileHandle: " + e.ToString() );
			bRtn = false;
		}

		return bRtn;
	}

	public long seek( long pos )
	{
		// Returns -1 when no stream is open; otherwise returns the new position.
		if( fileStrm == null ) return -1;

		fileStrm.Position = pos;
		return fileStrm.Position;
	}

	public bool moveAndRename( string newPath )
	{
		bool bRtn = true;

		DebugUtil.Log( "FileHandle: rename file - " + newPath );

		try
		{
			fileInfo.MoveTo( newPath );
		}
		catch( Exception e )
		{
			DebugUtil.LogError( "FileHandle: " + e.ToString() );
			bRtn = false;
		}

		return bRtn;
	}

	public string getMD5()
	{
		MD5 md5 = MD5.Create();
		StringBuilder builder = new StringBuilder();
		byte[] hash = null;

		if( fileStrm == null )
		{
			fileStrm = fileInfo.OpenRead();
		}

		// Hashes from the stream's current position to its end, so a freshly opened stream covers
		// the whole file. The 16-byte MD5 becomes 32 lowercase hex characters.
		hash = md5.ComputeHash( fileStrm );
		md5.Clear();

		foreach( byte hashPiece in hash )
		{
			builder.Append( hashPiece.ToString( "x2" ) );
		}

		return builder.ToString();
	}

	public E_ErrorCode getErrorCode() { return eErrorCode; }

	/// <summary>
	/// Status stays ERROR after this call; none of the methods here reset it.
	/// </summary>
	private void setError( E_ErrorCode code )
	{
		eStatus = E_Status.ERROR;
		eErrorCode = code;
	}
}
