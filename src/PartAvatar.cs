/*
 * Builds a character from separately stored skinned-mesh parts that share this object's skeleton.
 * Awake creates one empty SkinnedMeshRenderer child per PART and fills m_modelList with Resources
 * names in enum order, so a PART cast to int indexes the list. Start applies index 0 of every
 * part, and the OnGUI buttons step an index with wrap-around. ChangePart loads the chosen prefab,
 * maps its bones onto this hierarchy by name, and copies its mesh and materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartAvatar : MonoBehaviour {
	
	public enum PART {
		BODY,
		FACE,
		HAIR,
		CLOTHES,
		GLOVE,
		SHOE,
		MAX,
	}
	
	/// <summary>
	/// Gathered once in Awake, including inactive children, and searched by name in ChangePart.
	/// </summary>
	Transform[] m_targetBones;
	Dictionary<PART, SkinnedMeshRenderer> m_targetRenderers = new Dictionary<PART, SkinnedMeshRenderer>();
	
	int m_bodyIndex;
	int m_faceIndex;
	int m_hairIndex;
	int m_clothesIndex;
	int m_gloveIndex;
	int m_shoeIndex;
	List<string[]> m_modelList = new List<string[]>();

	void Awake () 
    {
		m_targetBones = GetComponentsInChildren<Transform>(true);
		
		// PART.MAX serves as the count, so exactly six renderers are made, one per part.
		for (int i = 0; i < (int)PART.MAX; i++) {
			GameObject targetObj = new GameObject();
			targetObj.name = ((PART)i).ToString();
			targetObj.transform.parent = transform;
			m_targetRenderers.Add((PART)i, targetObj.AddComponent<SkinnedMeshRenderer>());
		}
		
		// prepare renderer
		string[] bodyNames = new string[] {"CH00B000"};
		string[] faceNames = new string[] {"CH01F001", "CH02F001", "CH08F001"};
		string[] hairNames = new string[] {"CH01H001", "CH02H001", "CH03H001", "CH04H001", "CH05H001", "CH08H001"};
		string[] clothesName = new string[] {"CH00BI00", "CH00BI01"};
		string[] gloveNames = new string[] {"CH00G001", "CH00G002", "CH00G003", "CH00G011"};
		string[] shoeNames = new string[] {"CH00S001", "CH00S002", "CH00S003", "CH00S011"};
		
		m_modelList.Add(bodyNames);
		m_modelList.Add(faceNames);
		m_modelList.Add(hairNames);
		m_modelList.Add(clothesName);
		m_modelList.Add(gloveNames);
		m_modelList.Add(shoeNames);
	}
	
	void Start () 
    {
		ChangePart(PART.BODY, m_bodyIndex);
		ChangePart(PART.FACE, m_faceIndex);
		ChangePart(PART.HAIR, m_hairIndex);
		ChangePart(PART.CLOTHES, m_clothesIndex);
		ChangePart(PART.GLOVE, m_gloveIndex);
		ChangePart(PART.SHOE, m_shoeIndex);
	}
	
	void Update () 
    {
	}

	void OnGUI () {
		if (GUILayout.Button("Face")) {
			// Wraps around: with three face names, index 2 becomes (2+1)%3 = 0.
			m_faceIndex = (m_faceIndex + 1) % m_modelList[(int)(PART.FACE)].Length;
			ChangePart(PART.FACE, m_faceIndex);
		}
		if (GUILayout.Button("Hair")) {
			m_hairIndex = (m_hairIndex + 1) % m_modelList[(int)(PART.HAIR)].Length;
			ChangePart(PART.HAIR, m_hairIndex);			
		}
		if (GUILayout.Button("Clothes")) {
			m_clothesIndex = (m_clothesIndex + 1) % m_modelList[(int)(PART.CLOTHES)].Length;
			ChangePart(PART.CLOTHES, m_clothesIndex);			
		}
		if (GUILayout.Button("Glove")) {
			m_gloveIndex = (m_gloveIndex + 1) % m_modelList[(int)(PART.GLOVE)].Length;
			ChangePart(PART.GLOVE, m_gloveIndex);			
		}
		if (GUILayout.Button("Shoe")) {
			m_shoeIndex = (m_shoeIndex + 1) % m_modelList[(int)(PART.SHOE)].Length;
			ChangePart(PART.SHOE, m_shoeIndex);			
		}
	}
	
	public void ChangePart (PART part, int index) {		
		GameObject sourceObj = UnityEngine.Resources.Load(m_modelList[(int)part][index]) as GameObject;
		sourceObj = Instantiate(sourceObj) as GameObject;
		
		SkinnedMeshRenderer sourceRenderer = sourceObj.GetComponentInChildren<SkinnedMeshRenderer>();
		List<Transform> bones = new List<Transform>();
		// Bones are matched by name but kept in the order of the source renderer's bones array,
		// which is the order the mesh's bone weights refer to. A bone with no same-named target is
		// stored as null.
		foreach (Transform sourceBone in sourceRenderer.bones) {
			Transform match = null;
			foreach (Transform targetBone in m_targetBones) {
				if (targetBone.name == sourceBone.name) {
					match = targetBone;
					break;
				}
			}
			bones.Add(match);
		}
		
		m_targetRenderers[part].bones = bones.ToArray();
		m_targetRenderers[part].sharedMesh = sourceRenderer.sharedMesh;
		m_targetRenderers[part].materials = sourceRenderer.materials;
		
		// The instance is only needed to read its renderer, so it is destroyed once its bones,
		// mesh and materials have been taken.
		Destroy(sourceObj);
	}
}
