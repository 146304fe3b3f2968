/*
 * Keeps an in-game log viewer. Every message Unity logs while the component is enabled goes into a
 * static list capped at 500 entries. OnGUI draws a toggle button that opens a full-screen
 * scrolling list of those messages, optionally with stack traces. Only the first instance stays;
 * later ones remove themselves, and the survivor persists across scene loads.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

public class LogConsole : MonoBehaviour
{
    private static LogConsole m_instance;
	
    static List< LogData> m_logs = new List< LogData>( );

    private bool m_show = false;
    static bool m_showStackTrace = false;

    private Vector2 m_scrollPosition = Vector2.zero;
	
    void Awake( )
    {
        if( m_instance != null ){
            // Destroy(this) removes only this duplicate component, leaving its GameObject in
            // place.
            Destroy( this );
            return;
        }
        m_instance = this;
        DontDestroyOnLoad( this );
    }
	
	void OnEnable( ) {
		// Registers a single callback; the null in OnDisable removes it, so logs raised while
		// disabled are not captured.
		Application.RegisterLogCallback( HandleLog );
	}
	
	void OnDisable( ) {
		Application.RegisterLogCallback( null );
	}		
	
    void OnGUI( ) {
        // A lower depth draws on top of other OnGUI layers.
        GUI.depth = -1;

        if( !m_show ) {                                                                                 // 判斷是否要顯示LOG
            if( GUILayout.Button( m_show ? "Hide Logs" : "Show Logs" , GUILayout.MaxWidth(100) , GUILayout.MaxHeight(25) ) )    // 顯示 or 隱藏按鈕
                m_show = !m_show;
        }
        else{
            GUI.Box( new Rect( 0 , 0 , Screen.width , Screen.height ) , GUIContent.none );              // 底圖色塊
            GUILayout.BeginHorizontal( ) ;
            {
                if( GUILayout.Button( m_show ? "Hide Logs" : "Show Logs" , GUILayout.MaxWidth(100) , GUILayout.MaxHeight(25) ) )    // 顯示 or 隱藏按鈕
                    m_show = !m_show;
                if( GUILayout.Button( "Clear Logs" , GUILayout.MaxWidth(100) , GUILayout.MaxHeight(25) ) )                          // 清除LOG按鈕
                    m_logs.Clear();

                m_showStackTrace = GUILayout.Toggle( m_showStackTrace , "Stack Trace" , GUILayout.MaxHeight(25) ) ;                 // 只顯示訊息 or 訊息加堆疊
            }
            GUILayout.EndHorizontal( ) ;
            
            if( m_logs.Count > 0 )                                                                                                  // 判斷LOG數量
            {
                m_scrollPosition = GUILayout.BeginScrollView( m_scrollPosition , GUILayout.MinWidth(Screen.width) ) ;

                // All stored entries are laid out on every GUI event, so the 500-entry cap also
                // bounds the drawing cost.
                foreach( LogData l in m_logs )                                  // 所有LOG訊息設定
                {
                    if( m_showStackTrace )                                      // 是否顯示加堆疊
                        GUILayout.Label( l.m_log + l.m_stackTrace );            // 顯示訊息 + 堆疊
                    else
                        GUILayout.Label( l.m_log );                             // 顯示訊息
                }
                
                GUILayout.EndScrollView( );
            }
        }
    }
    
    void HandleLog( string log , string stackTrace , LogType type )
    {
	    m_logs.Add( new LogData{ 
             m_log = log , 
             m_stackTrace = stackTrace , 
             m_type = type 
         } );
		
	    // Drops the oldest entry once the list passes 500, so it never holds more than 500.
	    if( m_logs.Count > 500 ) {
	        m_logs.RemoveAt( 0 );
	    }
    }

    private struct LogData
    {
      public string       m_log;
      public string       m_stackTrace;
      public LogType      m_type;
    }
}
