/*
 * Plays a sequence of story dialogue lines over the map. The static Show looks up the lines for a
 * chapter and time point, keeps them and the end callback in static fields, and loads this
 * interface as a child UI; when no lines apply, it calls the callback at once. The new instance
 * waits for the map interface, then steps through the list: each line sets a CG, three character
 * slots with face overlays, the speaker's highlight and name, voice audio and a typewriter reveal
 * run from FixedUpdate. ClickNext completes or advances, and ShowEnd fires the callback and
 * closes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSInterfaceStory : MonoBehaviour {
	//----------------------------------
	[SerializeField] UIPanel m_Panel = null;				 //UIPanel
	[SerializeField] GameObject m_Object = null;             //背景
	[SerializeField] CSTexture m_TextureCG = null;           //CG
	[SerializeField] CSTexture m_TextureRoleR = null;        //角色圖檔R
	[SerializeField] CSTexture m_TextureRoleL = null;        //角色圖檔L
	[SerializeField] CSTexture m_TextureRoleM = null;        //角色圖檔M
	[SerializeField] CSTexture m_TextureFaceR = null;        //臉部圖檔R
	[SerializeField] CSTexture m_TextureFaceL = null;        //臉部圖檔L
	[SerializeField] CSTexture m_TextureFaceM = null;        //臉部圖檔M
	[SerializeField] GameObject m_NameObject = null;         //對話
	[SerializeField] UILabel m_TalkName = null;              //對話
	[SerializeField] GameObject m_TalkObject = null;         //對話
	[SerializeField] UILabel m_TalkText = null;              //對話
	/// <summary>
	/// Non-speaking characters are tinted with this colour; SetTalkRoleTexture resets the speaker
	/// to white.
	/// </summary>
	[SerializeField] Color    m_BlackColor;                  //角色立繪的黑色
	/// <summary>
	/// Non-speaking bodies use this depth, with faces one above it; the speaker uses m_Depth_Talk
	/// and m_Depth_Talk+1 so it draws over them.
	/// </summary>
	[SerializeField] int m_Depth_Init;                       //初始層級
	[SerializeField] int m_Depth_Talk;                       //對話層級
	[SerializeField] GameObject m_Arrow = null;              //下一句箭頭
	//----------------------------------
	CSDatabase.StoryItem m_NowData = null; //現在對話
	/// <summary>
	/// Characters revealed per second: at 20, 0.5 s of accumulated time targets index 10.
	/// </summary>
	float m_TextSpeed = 20f;  //文字速度
	/// <summary>
	/// Show increments this after reading a line, so it always points one past the line on screen.
	/// </summary>
	int m_NowIndex;
	/// <summary>
	/// These are static so the static Show can hand the lines and the callback to the instance that
	/// s_LoadChildUI creates later.
	/// </summary>
	static ArrayList s_AllData; //全部對話
	static System.Action s_EndCallback; //結束時要作的事情
	/// <summary>
	/// Holds the full localized text of the current line; the label grows toward it one character
	/// at a time.
	/// </summary>
	string m_TempText; //對話var暫存
	int m_TextIndex; //文字index
	float m_TextAccTime; //字生成時間
	int m_ShowState = 0;//0=初始;1=結束;2=對話Start;3=對話End;
	Vector3 m_InitPosL;
	/// <summary>
	/// Recorded in Start; SetRoleTexture places the left and right characters relative to these, so
	/// per-role offsets do not pile up from line to line.
	/// </summary>
	Vector3 m_InitPosR;
	//===================================
	/*
	ChapterID=關卡ID
	ShowTime=0為一開始,1為結束
	EndCallback=Function
	*/
	public static void Show( int ChapterID, int ShowTime, System.Action EndCallback = null ){
		// The story plays only when the scene manager's story flag is set, the chapter type is
		// Dream or Noraml, and the database returns a list. In every other case the callback runs
		// immediately and no UI is loaded.
		CSDatabase.ChapterInfo ChapterInfo = CSDatabase.instance.GetChapterInfoById( ChapterID );
		if( CSSceneManager.s_instance.m_IsStory &&
		    ( ( ChapterInfo.m_Type == CSDatabase.CSChapterType.Dream ) ||
		      ( ChapterInfo.m_Type == CSDatabase.CSChapterType.Noraml ) ) )
		{
			s_AllData = CSDatabase.instance.GetStoryByID( ShowTime, ChapterID );
			if( s_AllData != null ){
				// The callback is stored rather than invoked; ShowEnd calls it once the last line
				// is dismissed.
				s_EndCallback = EndCallback;
				
				//開啟Childrn
				CSUIsManager.s_LoadChildUI( "InterfaceStory" );
				return;
			}
		}
		
		//無對話
		if( EndCallback != null ){
			EndCallback();
		}
	}
	//===================================
	void  Start (){
		// The background is hidden and the panel starts at alpha 0. Slot positions are recorded
		// before any line is laid out, then polling begins.
		m_Object.SetActive( false );
		m_NowIndex = 0;
		m_InitPosL = m_TextureRoleL.transform.localPosition;
		m_InitPosR = m_TextureRoleR.transform.localPosition;
		m_Panel.alpha = 0;
		WaitShow();
	}
	
	void  OnDestroy (){
		//切Scene時不能Get Component
		if( !CSGameApplication.isQuitting ) {
			CSRoleAudio.s_instance.Stop();
		}
	}
	
	void  WaitShow (){
		// Polls every 0.2 s, by method name through Invoke, until the map interface instance
		// exists; only then is the first line shown.
		if ( CSInterfaceMapGeneral.s_instance == null ) {
			Invoke("WaitShow", 0.2f);
			return;
		}
		
		Show ();
	}
	
	//顯示對話
	void  Show (){
		// Once ShowEnd has cleared s_AllData, later calls do nothing, so clicks after the end are
		// ignored.
		if( s_AllData == null ){
			return;
		}
		// The open effect runs only before the first line; an empty list still runs it and then
		// goes straight to ShowEnd.
		if( m_NowIndex == 0 ){
			CSUIsManager.s_PanelEffect( m_Panel, true );
		}
		
		//結束
		if( m_NowIndex >= s_AllData.Count ){
			ShowEnd();
			return;
		}
		
		m_Object.SetActive( true );
		m_NowData = s_AllData[m_NowIndex] as CSDatabase.StoryItem;
		m_NowIndex++;
		
		//顯示CG
		ShowCG();
		
		//顯示對話
		ShowTalk();
		
		//設定角色
		SetRoleNameAndPic();
	}
	
	//===================================
	//結束
	public void  ShowEnd (){
		// Clearing s_AllData first makes ShowEnd idempotent: a second call skips both the callback
		// and the close effect.
		if( s_AllData != null ){
			s_AllData = null;
			
			//呼叫EndCallback
			System.Action EndCallback = s_EndCallback;
			s_EndCallback = null;
			if( EndCallback != null ){
				EndCallback();
			}
			
			CSUIsManager.s_PanelEffect( m_Panel, false, CloseFinish, true );
		}
		
		// State 1 stops the typing in FixedUpdate and makes ClickNext do nothing.
		m_ShowState = 1;
	}
	
	//關閉完成
	public void  CloseFinish (){
		// Unity defers Destroy to the end of the frame, so this.gameObject is still valid for
		// s_SetChildList.
		Destroy( this.gameObject );
		CSUIsManager.s_SetChildList( this.gameObject, false );
	}
	
	//===================================
	//顯示CG
	void  ShowCG (){
		// An empty CG name hides the CG. Otherwise the texture is set from Texture/CG and fades in
		// over 0.3 s when SetTexture returns false.
		if( m_NowData.m_CG != string.Empty ){
			if( m_TextureCG.SetTexture( m_NowData.m_CG, "Texture/CG" ) == false ){
				AlphaTexture( m_TextureCG );
			}
			m_TextureCG.gameObject.SetActive( true );
		}
		else {
			m_TextureCG.gameObject.SetActive( false );
		}
	}
	
	//顯示對話
	void  ShowTalk (){
		// The typewriter counters are reset and the next-line arrow is hidden before the new line
		// begins revealing.
		m_TextIndex = 0;
		m_TextAccTime = 0;
		m_TalkText.text = string.Empty;
		m_Arrow.SetActive( false );
		
		if( m_NowData.m_RoleAudio != string.Empty )
		{
			Debug.Log( m_NowData.m_Talk + " " + m_NowData.m_RoleAudio );
			CSRoleAudio.s_instance.PlayRoleAudio( m_NowData.m_Talk, m_NowData.m_RoleAudio );
		}else
		{
			CSRoleAudio.s_instance.PlayAudio( m_NowData.m_Talk, string.Empty );
		}
		
		
		// A line with no talk key hides the text box and enters state 3 directly, so the next
		// click moves on without a reveal.
		if( m_NowData.m_Talk != string.Empty ){
			m_TalkObject.SetActive( true );
			m_TempText = CSLocalization.Get( m_NowData.m_Talk );
			m_ShowState = 2;
		}
		else {
			m_TalkObject.SetActive( false );
			m_ShowState = 3;
		}
	}
	
	//設定對話角色的位置
	float SetTalkRoleTexture( CSTexture TextureData, CSTexture FaceData ){
		// Highlights the speaker by replacing the black tint and initial depth from SetRoleTexture
		// with white and talk depth, so it must run after SetRoleTexture. It returns the slot's x
		// position for the name plate.
		TextureData.m_Texture.color = Color.white;
		TextureData.m_Texture.depth = m_Depth_Talk;
		FaceData.m_Texture.color = Color.white;
		FaceData.m_Texture.depth = m_Depth_Talk+1;
		
		return TextureData.transform.localPosition.x;
	}
	
	//設定角色的圖檔與名稱
	void  SetRoleNameAndPic (){
		// All three slots are reset first; then the speaker (1 left, 2 middle, 3 right, 0 none) is
		// highlighted and named.
		if( m_NowData == null ){
			return;
		}
		//設定角色圖檔
		SetRoleTexture( 1, m_TextureRoleL, m_NowData.m_RoleL, m_TextureFaceL, m_NowData.m_FaceL );
		SetRoleTexture( 2, m_TextureRoleM, m_NowData.m_RoleM, m_TextureFaceM, m_NowData.m_FaceM );
		SetRoleTexture( 3, m_TextureRoleR, m_NowData.m_RoleR, m_TextureFaceR, m_NowData.m_FaceR );
		
		//設定名字
		if( m_NowData.m_TalkRole == 0 ){
			m_NameObject.SetActive( false );
		}
		else {
			float Offset = 0;
			string RoleName = string.Empty;
			if( m_NowData.m_TalkRole == 1 ){
				//左邊
				Offset = SetTalkRoleTexture( m_TextureRoleL, m_TextureFaceL );
				RoleName = m_NowData.m_RoleL;
			}
			else if( m_NowData.m_TalkRole == 2 ){
				//中間
				Offset = SetTalkRoleTexture( m_TextureRoleM, m_TextureFaceM );
				RoleName = m_NowData.m_RoleM;
			}
			else if( m_NowData.m_TalkRole == 3 ){
				//右邊
				Offset = SetTalkRoleTexture( m_TextureRoleR, m_TextureFaceR );
				RoleName = m_NowData.m_RoleR;
			}
			
			if( RoleName != string.Empty ){
				m_NameObject.SetActive( true );
				// The name plate's x is the value SetRoleTexture left there plus the speaker's x.
				// With m_InitPosL.x at -300 and a role offset x of 50, the left role sits at -350;
				// SetRoleTexture sets the name x to 50, and adding -350 puts it back at -300.
				m_NameObject.transform.localPosition = new Vector3( m_NameObject.transform.localPosition.x+Offset, 
				                                                    m_NameObject.transform.localPosition.y, 
				                                                    m_NameObject.transform.localPosition.z ); 
				// The name text changes only when the role info exists; otherwise the label keeps
				// its previous text.
				CSDatabase.RoleInfo RoleInfo = CSDatabase.instance.GetRoleInfoById( RoleName );
				if( RoleInfo != null ){
					m_TalkName.text = RoleInfo.m_name;
				}
			}
			else {
				//名字為空就關閉物件
				m_NameObject.SetActive( false );
				m_TalkName.text = string.Empty;
			}
		}
	}
	
	//Alpha淡入
	void  AlphaTexture (CSTexture TextureData ){
		// Running tweens on the texture are killed first, so repeated calls restart the fade from
		// alpha 0 instead of stacking; alpha then rises to 1 over 0.3 s.
		HOTween.Kill( TextureData.m_Texture );
		
		TextureData.m_Texture.alpha = 0;
		TweenParms TempParam = new TweenParms();
		TempParam.AutoKill( true );
		TempParam.Prop( "alpha", 1 ); //变化
		
		HOTween.To( TextureData.m_Texture, 0.3f, TempParam );
	}
	
	//设置角色的立绘方向
	//FaceDir 1=左邊角色 2=左右雙方面對玩家 3=右邊角色
	void  SetRoleTexture ( int FaceDir, CSTexture RoleTexture, string RoleID, CSTexture FaceTexture, string FaceName ){
		// An empty role ID hides both the body and the face for that slot.
		if( RoleID == string.Empty ){
			RoleTexture.gameObject.SetActive( false );
			FaceTexture.gameObject.SetActive( false );
			return;
		}
		
		//显示角色
		RoleTexture.gameObject.SetActive( true );
		FaceTexture.gameObject.SetActive( true );
		
		//設定顏色與層級
		RoleTexture.m_Texture.color = m_BlackColor;
		RoleTexture.m_Texture.depth = m_Depth_Init;
		FaceTexture.m_Texture.color = m_BlackColor;
		FaceTexture.m_Texture.depth = m_Depth_Init+1;
		
		//設定角色對應的圖檔方向
		CSRoleSettingData.CSRoleData RoleData = CSRoleSettingData.GetRoleDataByID( RoleID );
		
		//判斷角色圖檔是否有設定檔
		if( RoleData != null ){
			//角色方向
			Vector3 PicScale = RoleTexture.gameObject.transform.localScale;
			
			//發生對話的角色一律為面對玩家
			//面對自己的角色一律圖向右
			//設定角色位置與方向
			if( FaceDir != 0 && FaceDir != 2 && FaceDir == RoleData.m_FaceDir ){
				// Left or right slots are mirrored when the art's m_FaceDir equals the slot
				// number; the middle slot (2) never is. Scale x is set outright to -1 or 1, not
				// multiplied.
				PicScale.x = -1;
			}
			else {
				PicScale.x = 1;
			}
			
			//左邊角色
			if( FaceDir == 1 ){
				// Left slots subtract the role's x offset and right slots add it. The name plate
				// gets the opposite sign, so it lands back over the slot once SetRoleNameAndPic
				// adds the role's x.
				RoleTexture.transform.localPosition = m_InitPosL + new Vector3( -RoleData.m_OffsetPos.x, RoleData.m_OffsetPos.y, 0 );
				if( m_NowData.m_TalkRole == FaceDir ){
					m_NameObject.transform.localPosition = new Vector3( RoleData.m_OffsetPos.x,
					                                                    m_NameObject.transform.localPosition.y, 
					                                                    m_NameObject.transform.localPosition.z ); 
				}
				
			}//右邊角色
			else if( FaceDir == 3 ){
				RoleTexture.transform.localPosition = m_InitPosR + new Vector3( RoleData.m_OffsetPos.x, RoleData.m_OffsetPos.y, 0 );
				if( m_NowData.m_TalkRole == FaceDir ){
					m_NameObject.transform.localPosition = new Vector3( -RoleData.m_OffsetPos.x,
					                                                    m_NameObject.transform.localPosition.y, 
					                                                    m_NameObject.transform.localPosition.z );
				}
			}else{
				// Any role with settings in the middle slot resets the name plate x to 0, whoever
				// is speaking. Middle is laid out after left.
				m_NameObject.transform.localPosition = new Vector3( 0, 
				                                                    m_NameObject.transform.localPosition.y, 
				                                                    m_NameObject.transform.localPosition.z ); 
			}
			
			//設定臉部位置
			FaceTexture.transform.localPosition = new Vector3( RoleData.m_FaceOffset.x, RoleData.m_FaceOffset.y, 0 );
			FaceTexture.m_Texture.width = (int)RoleData.m_FaceSize.x;
			FaceTexture.m_Texture.height = (int)RoleData.m_FaceSize.y;
			
			//設定角色方向
			RoleTexture.gameObject.transform.localScale = PicScale;
			RoleTexture.m_Texture.width = (int)RoleData.m_RoleSize.x;
			RoleTexture.m_Texture.height = (int)RoleData.m_RoleSize.y;
			
			// A null or empty face name falls back to the role's default face.
			if( string.IsNullOrEmpty( FaceName ) ){
				FaceName = RoleData.m_FaceDefault;
			}
			
			//設定貼圖, 因為現在固定一個圖組故不用以資料庫設定
			//設定某角色身體圖組於RoleTexture resource字典檔，再設定貼圖，RoleTexture名裡在dic中依序放正常、哭泣、生氣、鄙視
			bool BodySetSuccess = RoleTexture.SetTexture( "Role_Normal", "Texture/Character/" + RoleID );
			FaceTexture.SetTexture( FaceName, "Texture/Character/Face" );
			
			//淡入
			if( BodySetSuccess == false ){
				AlphaTexture( RoleTexture );
				AlphaTexture( FaceTexture );
			}
		}
		//無設定檔
		else {
			// Without role settings the textures are cleared, but the objects stay active and no
			// position or name changes.
			RoleTexture.Clear();
			FaceTexture.Clear();
		}
	}
	
	//===================================
	void  FixedUpdate (){
		if( m_TalkText == null ){
			return;
		}
		// Only state 2 reveals text.
		if( m_ShowState != 2 ){
			return;
		}
		
		//動畫顯示
		m_TextAccTime += Time.deltaTime;
		// In FixedUpdate, Time.deltaTime returns the fixed step, so the target index grows by
		// m_TextSpeed per second of fixed time: 0.26 s at 20 gives 5.
		m_TextIndex = (int)( m_TextAccTime * m_TextSpeed );
		
		//文字存在才有動畫顯示
		if( m_TextIndex > m_TalkText.text.Length ){
			// Setting m_TextIndex to i ends the loop after one appended character, so each tick
			// adds at most one character even when the target is further ahead. With 3 shown
			// characters and a target of 5, only character 3 is added. Running past m_TempText
			// calls ShowTextEnd.
			for(int i=m_TalkText.text.Length; i<=m_TextIndex; i++ ){
				//如果沒取完字
				if( i < m_TempText.Length ){
					m_TalkText.text += m_TempText[i];
					m_TextIndex = i;
				}
				else {
					ShowTextEnd();
					break;
				}
			}
		}
	}
	
	//顯示文字顯示完成
	void  ShowTextEnd (){
		// The full text is shown at once, which is also how ClickNext skips the reveal.
		m_ShowState = 3;
		m_TalkText.text = m_TempText;
		m_Arrow.SetActive( true );
	}
	
	//按下下一句
	void  ClickNext (){
		//如果文字顯示完則顯示下一句
		if( m_ShowState == 3 ){
			// State 3 shows the next line and state 2 completes the reveal; states 0 and 1 ignore
			// the click.
			Show ();
		}
		else if( m_ShowState == 2 ){
			ShowTextEnd();
		}
	}
}
