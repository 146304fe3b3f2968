using UnityEngine;
using System.Collections;

public class CSInterfaceRoleInteractive : MonoBehaviour
{
	[SerializeField]
	private bool m_FunctionOn = false;

	//背景
	[SerializeField]
	private UITexture m_Backgorund;
	//物件操作
	[SerializeField]
	private GameObject m_CameraController;
	[SerializeField]
	private UITexture m_Render;
	[SerializeField]
	private UISprite m_Screenshot;
	[SerializeField]
	private GameObject m_HideScreenshot;
	[SerializeField]
	private GameObject m_ShowScreenshot;
	[SerializeField]
	private GameObject m_UIAttachLeft;
	[SerializeField]
	private GameObject m_UIAttachRight;
	//方向操作
	[SerializeField]
	private GameObject[] m_OperationList;

	//角色操作
	private Animator m_Animator;
	//角色移動控制
	private Vector3 m_CameraTarget = Vector3.zero;
	[SerializeField]
	private Texture m_OperationTexture;
	//方向操作相關
	private int m_OperationStep;
	//動作相關
	private bool m_Actioning;
	private int m_AnimatorIndex;
	private Vector2 m_AnchorTexture;
	private Vector3 m_InputPoition;
	private float m_InputDirection;
	//拍照相關
	public bool m_ScreenShoting;
	public int m_ScreenshotStep;
	public float m_ScreenshotTimer;

	public string textField;
	
	void OnEnable()
	{
		EtceteraAndroidManager.albumChooserSucceededEvent += LoadSucceed;
		EtceteraAndroidManager.albumChooserCancelledEvent += LoadCancel;
		EtceteraAndroidManager.photoChooserSucceededEvent += LoadSucceed;
		EtceteraAndroidManager.photoChooserCancelledEvent += LoadCancel;
	}
	void OnDisable()
	{
		EtceteraAndroidManager.albumChooserSucceededEvent -= LoadSucceed;
		EtceteraAndroidManager.albumChooserCancelledEvent -= LoadCancel;
		EtceteraAndroidManager.photoChooserSucceededEvent -= LoadSucceed;
		EtceteraAndroidManager.photoChooserCancelledEvent -= LoadCancel;
	}

	void Start () 
	{
		//基本設定
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.NULL);

		//方向操作
		m_CameraController.SetActive(false);
		m_Screenshot.gameObject.SetActive(false);
		m_ShowScreenshot.gameObject.SetActive(false);

		//角色動作
		m_Animator = CSCharManager.instance.ChangePlayerAnimatorController(2, ROLE_TYPE.PLAYER);

		//背景
		int ChapterID = CSDataCenter.s_instance.GetOpenSection(CSDataCenter.m_PKHallRoad.ChapterLevel_General);
		CSDatabase.ChapterInfo Data = CSDatabase.instance.GetChapterInfoById(ChapterID);
		if(Data != null)
		{
			string BackID = "UI00_Scene_bg" + (Data.m_Chapter / 2).ToString("00");
			CSLoadingTexture.LoadAndInstanceByAsync(
				BackID,
				"Texture/Map",
				true, 
				LoadFinish,
				null
			);
		}

		for(int i = 0 ; i < m_OperationList.Length ; i ++)
		{
			m_OperationList[i].SetActive(m_OperationStep == i);
		}
	}

	void LoadFinish(Texture2D texture)
	{
		m_Backgorund.mainTexture = texture;
		CSInterfaceBattleLoading.s_instance.SetVisible(false);
		m_CameraController.SetActive(true);
	}

	void Update () 
	{
		if(!m_FunctionOn)
			return;
		
		//方向操作
		if(m_OperationStep == 0)
		{
			TransformCharacter();
		}
		else if(m_OperationStep == 1)
		{
			RotateCharacter();
		}
		else if(m_OperationStep == 2)
		{
			ZoomCharacter();
		}
		
		//動作控制
		if(m_Actioning)
		{
			if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorIndex.ToString()))
			{
				m_Animator.SetBool("inChange", false);
				m_Actioning = false;
			}
		}
		else
		{
			if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("0"))
			{
				ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal_wink);
			}
		}

		//攝影機移動控制
		if(m_CameraController.transform.localPosition != m_CameraTarget)
		{
			m_CameraController.transform.localPosition = Vector3.MoveTowards(
				m_CameraController.transform.localPosition, 
				m_CameraTarget, 
				Time.deltaTime * 100000
			);
		}
		
		//拍照截圖特效相關
		if(m_ScreenShoting)
		{
			EffectScreenshot();
		}
		else if(m_Render.mainTexture != null)
		{
			FinishScreenshot();
		}
	}

	//按下關閉
	void ClickClose()
	{
		m_CameraController.gameObject.SetActive(false);

		CSInterfaceBasicInfo.s_instance.OnReturnClick();
	}

	void ClickOperation()
	{
		//關閉本次方向
		m_OperationList[m_OperationStep].SetActive(false);
		//啟用下次方向
		int NextID = (m_OperationStep + 1) % m_OperationList.Length;
		m_OperationStep = NextID;
		m_OperationList[m_OperationStep].SetActive(true);
	}

	void ClickResetOperation()
	{
		if(m_OperationStep == 0)
		{
			m_CameraTarget = new Vector3(0, 0, m_CameraTarget.z);
		}
		else if(m_OperationStep == 1)
		{
			CSCharManager.instance.SetInitTransform(true);
		}
		else if(m_OperationStep == 2)
		{
			m_CameraTarget = new Vector3(m_CameraTarget.x, m_CameraTarget.y, 0);
		}
	}

	void ClickAction_Affection()
	{
		ActionBody(19);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
	}
	void ClickAction_Cry()
	{
		ActionBody(20);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal);
	}
	void ClickAction_Happy()
	{
		ActionBody(21);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
	}
	void ClickAction_Jump()
	{
		ActionBody(22);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
	}
	void ClickAction_Like()
	{
		ActionBody(23);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Emotion_happy);
	}
	void ClickAction_Please()
	{
		ActionBody(24);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.HP20);
	}
	void ClickAction_Shy()
	{
		ActionBody(25);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.HP20);
	}
	void ClickAction_Thanks()
	{
		ActionBody(26);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal_wink);
	}
	void ClickAction_Yeah()
	{
		ActionBody(27);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Normal_talk);
	}
	void ClickAction_Slap()
	{
		ActionBody(28);
		ActionExpression(CSFaceManager.ANIMATIONSTATE.Angry);
	}
	void ActionExpression(CSFaceManager.ANIMATIONSTATE state)
		{
		CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState((int)state);
		}
	void ActionBody(int state)
	{
		m_Actioning = true;
		m_AnimatorIndex = state;

		m_Animator.SetInteger("state", state);
		m_Animator.SetBool("inChange", true);
	}

	void ClickFromAlbum()
	{
		m_ShowScreenshot.SetActive(true);
		m_HideScreenshot.SetActive(false);
		Debug.Log("ClickFromAlbum_show::" + m_ShowScreenshot.active + "_hide::" + m_HideScreenshot.active);
		StartCoroutine("StartFromAlbum");
	}
	IEnumerator StartFromAlbum()
	{
		yield return new WaitForSeconds(0.1f);
#if !UNITY_EDITOR
		EtceteraAndroid.promptForPictureFromAlbum("albumImage.jpg");
#endif
	}

	void ClickTakePicture()
	{
		m_ShowScreenshot.SetActive(true);
		m_HideScreenshot.SetActive(false);
		Debug.Log("ClickTakePicture_show::" + m_ShowScreenshot.active + "_hide::" + m_HideScreenshot.active);
		StartCoroutine("StartTakePicture");
	}
	IEnumerator StartTakePicture()
	{
		yield return new WaitForSeconds(0.1f);
#if !UNITY_EDITOR
		EtceteraAndroid.promptToTakePhoto("photo.jpg");
#endif
	}

	void ClickScreenshot()
	{
		CSRoleInteractive.s_CanTuoch = false;

		m_ShowScreenshot.SetActive(true);
		m_HideScreenshot.SetActive(false);
		StartCoroutine("StartScreenshot");
	}
	IEnumerator StartScreenshot()
	{
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
		texture.Apply();
		m_Render.mainTexture = texture;
		m_ScreenShoting = true;
		m_ScreenshotStep = 0;

		//存下來
		string path = Application.persistentDataPath + "/";
		string fileName = "boxingangel_" + System.DateTime.Now.ToString ("yyMMddHHmmss") + ".jpg";
		byte[] bytes = texture.EncodeToPNG ();
		System.IO.File.WriteAllBytes (path + fileName, bytes);
		Debug.Log(path + fileName);
	}

	void EffectScreenshot()
	{
		switch(m_ScreenshotStep)
		{
			case 0:
			{
				//取代RenderTexture
				m_Render.gameObject.SetActive(false);
				m_Screenshot.gameObject.SetActive(true);
				m_CameraController.SetActive(false);
				m_ScreenshotStep = 1;
				break;
			}
			case 1:
			{
				//閃白(淡入)
				Color now = new Color(1f, 1f, 1f, 0.2f);
				if(m_Screenshot.color != now)
				{
					m_Screenshot.color = Color.Lerp(m_Screenshot.color, now, Time.deltaTime * 50);
				}
				else
				{
					m_Screenshot.color = now;
					m_Render.gameObject.SetActive(true);
					m_ScreenshotStep = 2;
				}
				break;
			}
			case 2:
			{
				//縮小
				Vector3 size = Vector3.one * 0.75f;
				Color alpha = Color.white;
				float one = Time.deltaTime * 7;
				if(m_Screenshot.transform.localScale != size)
				{
					m_Screenshot.color = Color.Lerp(m_Screenshot.color, alpha, one);
					m_Screenshot.transform.localScale = Vector3.MoveTowards(m_Screenshot.transform.localScale, size, one);
				}
				else
				{
					m_Screenshot.color = alpha;
					m_ScreenshotStep = 3;
					m_ScreenshotTimer = 0.5f;
				}
				break;
			}
			case 3:
			{
				//停留
				if(m_ScreenshotTimer > 0)
				{
					m_ScreenshotTimer -= Time.deltaTime;
				}
				else
				{
					m_CameraController.SetActive(true);
					m_HideScreenshot.SetActive(true);
					m_ScreenshotStep = 4;
				}
				break;
			}
			default:
			{
				//完成
				Vector3 size = Vector3.one * 0.5f;
				Color alpha = new Color(1f, 1f, 1f, 0f);
				float one = Time.deltaTime * 10;
				if(m_Screenshot.transform.localScale != size)
				{
					m_Screenshot.color = Color.Lerp(m_Screenshot.color, alpha, one);
					m_Screenshot.transform.localScale = Vector3.MoveTowards(m_Screenshot.transform.localScale, size, one);
				}
				else
				{
					FinishScreenshot();
				}
				break;
			}
		}
	}

	void FinishScreenshot()
	{
		m_ScreenShoting = false;
		m_Render.mainTexture = null;
		m_ScreenshotStep = 0;
		m_CameraController.SetActive(true);
		m_HideScreenshot.SetActive(true);

		//恢復
		m_Screenshot.gameObject.SetActive(false);
		m_Screenshot.transform.localScale = Vector3.one;
		m_Screenshot.color = Color.white;
		m_ShowScreenshot.SetActive(false);

		CSRoleInteractive.s_CanTuoch = true;
	}

	void LoadSucceed(string imagePath) {
		m_ShowScreenshot.SetActive(false);
		m_HideScreenshot.SetActive(true);
		EtceteraAndroid.scaleImageAtPath(imagePath, 1);
		m_Backgorund.material.mainTexture = EtceteraAndroid.textureFromFileAtPath(imagePath);
	}
	void LoadCancel() {
		m_ShowScreenshot.SetActive(false);
		m_HideScreenshot.SetActive(true);
	}

	void TransformCharacter()
	{
		if(UICamera.touchCount != 0)
		{
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			m_InputPoition = GetInputPosition();
		}
		else if(Input.GetMouseButton(0))
		{
			Vector3 last_FingerPosition = GetRayTargetPosition(m_InputPoition);
			Vector3 now_FingerPosition = GetRayTargetPosition(GetInputPosition());
			Vector3 offset = last_FingerPosition - now_FingerPosition;
			m_CameraTarget += transform.InverseTransformPoint(offset);
			m_InputPoition = GetInputPosition();
		}
	}
	Vector3 GetRayTargetPosition(Vector3 inputPosition)
	{
		Camera camera = Camera.main.GetComponent<Camera>();
		Ray inputRay = camera.ScreenPointToRay(inputPosition);
		Debug.DrawRay(inputRay.origin, inputRay.direction * 10);
		Vector3 dir = inputRay.GetPoint(1) - inputRay.GetPoint(0);
		float depth = CSCharManager.instance.m_Player.transform.position.z;
		float toRay = (depth - inputRay.origin.z) / dir.z;
		float moveX = inputRay.origin.x + toRay * dir.x;
		float moveY = inputRay.origin.y + toRay * dir.y;
		return new Vector3(moveX, moveY, depth);
	}
	void RotateCharacter()
	{
		if(UICamera.touchCount != 0)
		{
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			m_InputPoition = GetInputPosition();
		}
		else if(Input.GetMouseButton(0))
		{
			float distanceX = Vector3.Distance(m_InputPoition, GetInputPosition());
			if(m_InputPoition.x - GetInputPosition().x < 0)
			{
				distanceX *= -1;
			}
			CSCharManager.instance.m_Player.transform.Rotate(0, distanceX * 0.5f, 0);
			m_InputPoition = GetInputPosition();
		}
	}
	void ZoomCharacter()
	{
		if(Input.touchCount > 1)
		{
			float distanceDrag = Vector3.Distance(GetInputPosition(), Input.GetTouch(1).position);
			float ceil = Mathf.Ceil(m_CameraTarget.z / 500) + 1;
			float oneMove = 25 * ceil;
			if(m_InputDirection * 0.99f > distanceDrag)
			{
				m_CameraTarget += new Vector3(0, 0, oneMove);
			}
			else if(m_InputDirection * 1.01f < distanceDrag)
			{
				m_CameraTarget += new Vector3(0, 0, oneMove * -1);
			}
			m_InputDirection = Vector3.Distance(GetInputPosition(), Input.GetTouch(1).position);
		}
		if(m_CameraTarget.z < 0)
		{
			m_CameraTarget = new Vector3(m_CameraTarget.x, m_CameraTarget.y, 0);
		}
		if(m_CameraTarget.z > 15000)
		{
			m_CameraTarget = new Vector3(m_CameraTarget.x, m_CameraTarget.y, 15000);
		}
	}

	void OnGUI()
	{
		if(!m_FunctionOn)
			return;
		if(!m_HideScreenshot.activeSelf)
			return;

		float xLong = Screen.width * 0.05f;
		float yLong = xLong * 0.75f;
		Matrix4x4 resetMatrix;
		if(m_OperationStep == 0)
		{
			//up
			GUI.DrawTexture(
				new Rect((Screen.width - xLong) * 0.5f, 0, xLong, yLong), 
				m_OperationTexture
			);
			
			resetMatrix = GUI.matrix;
			m_AnchorTexture = new Vector2((Screen.width - xLong) * 0.5f, Screen.height - yLong);
			GUIUtility.RotateAroundPivot(180, m_AnchorTexture + new Vector2(xLong * 0.5f, yLong * 0.5f));
			GUI.DrawTexture(
				new Rect(m_AnchorTexture.x, m_AnchorTexture.y, xLong, yLong), 
				m_OperationTexture
			);
			GUI.matrix = resetMatrix;
		}
		if(m_OperationStep != 2)
		{
			//left
			resetMatrix = GUI.matrix;
			m_AnchorTexture = new Vector2(Screen.width * 0.08f, (Screen.height - yLong) * 0.5f);
			GUIUtility.RotateAroundPivot(270, m_AnchorTexture + new Vector2(xLong * 0.5f, yLong * 0.5f));
			GUI.DrawTexture(
				new Rect(m_AnchorTexture.x, m_AnchorTexture.y, xLong, yLong), 
				m_OperationTexture
			);
			GUI.matrix = resetMatrix;
			
			//right
			resetMatrix = GUI.matrix;
			m_AnchorTexture = new Vector2(Screen.width * 0.92f - xLong, (Screen.height - yLong) * 0.5f);
			GUIUtility.RotateAroundPivot(90, m_AnchorTexture + new Vector2(xLong * 0.5f, yLong * 0.5f));
			GUI.DrawTexture(
				new Rect(m_AnchorTexture.x, m_AnchorTexture.y, xLong, yLong), 
				m_OperationTexture
			);
			GUI.matrix = resetMatrix;
		}
	}

	Vector3 GetInputPosition()
	{
		if(Input.touchCount > 0)
		{
			return Input.GetTouch(0).position;
		}
		else
		{
			return m_InputPoition;
		}
	}
}
