/*
 * Static helpers for the downloaded archive in the temporary cache. Each name maps to
 * <cache>/<name>.ab, the file CSLoadingZip writes. IsExit and DeleteZip check that path, and Unzip
 * extracts the archive into the cache folder using lzip.
 */
using System.IO;
using UnityEngine;

public class CSZip : MonoBehaviour
{
	public static string GetZipPath( string zipName )
	{
		string path = Path.Combine( Application.temporaryCachePath, zipName + ".ab" );

		return path;
	}

	public static bool IsExit( string zipName )
	{
		string path = GetZipPath( zipName );
		if ( File.Exists( path ) )
		{
			return true;
		}

		return false;
	}

	public static void DeleteZip( string zipName )
	{

		string path = GetZipPath( zipName );
		if ( File.Exists( path ) )
		{
			File.Delete( GetZipPath( zipName ) );
		}
		else
		{
			Debug.Log( "DeleteZip...not found zip data:" + zipName );
		}
	}

	public static int Unzip( string zipName )
	{
		string path = GetZipPath( zipName );
		if ( File.Exists( path ) )
		{
			int fullsize = 0;
			// Returns lzip's result code unchanged; a missing archive returns -4 without calling
			// lzip.
			int ret = lzip.decompress_File( path, Application.temporaryCachePath, ref fullsize );
			Debug.Log( "Unzip...ret:" + ret );
			return ret;
		}
		Debug.Log( "Unzip...not found zip data:" + zipName );
		return -4;
	}

	private static void TestShow()
	{
		string protoName = "entertain_info";
		// Reads Data/entertain_info.txt from the cache and logs its whole contents, if the file
		// exists.
		string fileName = Path.Combine( Application.temporaryCachePath, "Data/" + protoName + ".txt" );
		if ( File.Exists( fileName ) )
		{
			using ( FileStream TmpProtoFileFS = new FileStream( fileName, FileMode.Open ) )
			{
				StreamReader TmpProtoReader = new StreamReader( TmpProtoFileFS );
				string tmp = TmpProtoReader.ReadToEnd();
				TmpProtoFileFS.Close();
				if ( tmp != null )
				{
					Debug.Log( "=================Read File:     " + protoName + "=========================================" );
					Debug.Log( tmp );
				}
			}
		}
	}

	void LoadFinish()
	{
		// Extracts the archive named "Data" into the temporary cache folder.
		Unzip( "Data" );
	}

}
