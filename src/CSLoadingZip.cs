/*
 * Downloads a zip file into the temporary cache, using a GameObject created for the purpose, and
 * runs a callback when done. LoadZipFile creates the object and starts the download. A 15-second
 * timer restarts the download, and so does a network error, so attempts repeat until one
 * completes. On success the bytes are saved as <name>.ab, the path CSZip reads. The callback then
 * runs once and the object destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSLoadingZip : MonoBehaviour
{

	private Action m_LoadingCallBack;
	private string m_URL;
	private string m_FileName;
	private float m_AccTime = 0;

	public static void LoadZipFile(
			string URL,
			string FileName,
			Action LoadingCallBack )
	{
		GameObject Obj = new GameObject( FileName );
		CSLoadingZip Comp = Obj.AddComponent< CSLoadingZip >();
		if( Comp )
		{
			Comp.m_URL = URL;
			Comp.m_FileName = FileName;
			Comp.m_LoadingCallBack = LoadingCallBack;
			Comp.StartDownload();
		}
	}

	private void FixedUpdate()
	{
		m_AccTime += Time.deltaTime;
		// m_AccTime is reset only by StartDownload, so an attempt lasting over 15 seconds is
		// stopped through StopAllCoroutines and begun again.
		if ( m_AccTime > 15 )
		{
			Debug.Log( "重新下載" );
			if( CSTalkingData.s_instance != null )
			{
				CSTalkingData.s_instance.OnEvent( "下載錯誤", "下載zip逾時", m_FileName );
			}

			StartDownload();
		}

	}

	public void StartDownload()
	{
		StopAllCoroutines();
		// With no URL, the callback runs at once and nothing is downloaded.
		if ( string.IsNullOrEmpty( m_URL ) )
		{
			Debug.Log( "Don't have any file name" );
			DownloadFinish();
			return;
		}

		m_AccTime = 0;
		StartCoroutine( DoDownload() );
	}

	private IEnumerator DoDownload()
	{
		string _URL = m_URL + m_FileName + ".zip";
		Debug.Log( "Download " + _URL );

		// A random query value from 100000 to 999999 is appended, so each attempt requests a
		// different URL.
		using ( WWW download = new WWW( _URL + "?abc=" + UnityEngine.Random.Range( 100000, 999999 ).ToString() ) )
		{
			yield return download;

			if ( download.error != null )
			{
				Debug.Log( "Download " + m_FileName + " error !! " + download.error );

				if( CSTalkingData.s_instance != null )
				{
					CSTalkingData.s_instance.OnEvent( "下載錯誤", "下載zip錯誤", m_FileName + "-" + download.error );
				}

				StartDownload();

				yield break;
			}

			Debug.Log( "Download " + m_FileName + " finish !! " );

			string proto_file = Application.temporaryCachePath + "/" + m_FileName + ".ab";

			byte[] bytes = download.bytes;

			try
			{
				System.IO.File.WriteAllBytes( proto_file, bytes );
			}
			catch ( System.IO.IOException e )
			{
				Debug.Log( e );
				if( CSTalkingData.s_instance != null )
				{
					CSTalkingData.s_instance.OnEvent( "資料儲存錯誤", "zip", e.ToString() );
				}

				// A write failure still falls through to DownloadFinish, so the callback runs even
				// if the file was not written.
				CSUIsManager.BalckAndCanNotClick( e.ToString() );
			}

			DownloadFinish();
		}
	}

	private void DownloadFinish()
	{
		if ( null != m_LoadingCallBack )
		{
			m_LoadingCallBack();
			// Clearing the callback means it runs at most once.
			m_LoadingCallBack = null;
		}

		Destroy( gameObject );
	}
}
