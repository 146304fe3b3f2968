/*
 * Loops a cloud and its shadow across the map from right to left. It starts at a random point
 * inside the bounds and tweens left to m_PosLeft at a constant height. After a short random pause
 * it respawns at the right edge with a new random height and size.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSMapCloud : MonoBehaviour {
	//------------------
	[SerializeField] float m_MoveSpeed; //移動速度
	[SerializeField] float m_InitPosY; //出生高度
	[SerializeField] UISprite m_Cloud = null;
	[SerializeField] UISprite m_Shadow = null;
	[SerializeField] float m_PosTop = 250;
	[SerializeField] float m_PosDown = -200;
	[SerializeField] float m_PosLeft = -1000;
	[SerializeField] float m_PosRight = 1000;
	//------------------
	
	//-------------------
	void  Start (){
		Vector3 TempPos = new Vector3( Random.Range(m_PosLeft,m_PosRight),
		                               Random.Range(m_PosDown,m_PosTop),
		                               0 );
		transform.localPosition = TempPos;
		StartMove();
	}
	
	//開始移動
	void StartMove (){
		//隨機大小
		float Size = Random.Range(0.7f, 1.2f );
		m_Cloud.transform.localScale = new Vector3( Size, Size, Size );
		m_Shadow.transform.localScale = new Vector3( Size, Size, Size );
		
		//移動
		Vector3 MoveTo = new Vector3( m_PosLeft, transform.localPosition.y, 0 );
		// The tween time is distance times m_MoveSpeed, which keeps speed constant whatever the
		// start point: 2000 units at 0.01 takes 20 s. The update type keeps the tween moving
		// regardless of Time.timeScale.
		float DistanceToSpeed = Vector3.Distance( transform.localPosition, MoveTo ) * m_MoveSpeed;
		CSCommonFunctionScript.LocalMoveTo( transform, MoveTo, DistanceToSpeed, EaseType.Linear, MoveEnd, 0, UpdateType.TimeScaleIndependentUpdate );
	}
	
	//移動完畢
	void  MoveEnd (){
		Invoke( "MoveInit", Random.Range(0,0.5f) );
	}
	
	//重新設定隨機位置
	void  MoveInit (){
		
		//隨機出現
		Vector3 TempPos = new Vector3( m_PosRight,
		                              Random.Range(m_PosDown,m_PosTop),
		                              0 );
		transform.localPosition = TempPos;
		
		//開始移動
		StartMove();
	}
}
