/*
 * Holds per-floor map data: the sprite bounding movement, plus lists of character and cloud
 * positions.
 */
using UnityEngine;
using System.Collections;

//每層地圖資料
public class CSMap : MonoBehaviour {
	//--------------------------
	public UISprite m_MoveRange = null;							//移動範圍
	public ArrayList m_PosData = new ArrayList();				//角色出現位置
	public ArrayList m_CloudData = new ArrayList();				//雲出現位置
	//--------------------------
}
