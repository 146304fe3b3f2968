/*
 * Starts an asynchronous load of the named texture from m_TexturePath when the object starts, with
 * the renderer's material as the target.
 */
using UnityEngine;

public class CSSetMaterailTexture : MonoBehaviour {

    [SerializeField]
    private MeshRenderer m_BG ;

    [SerializeField]
    private string m_TexturePath  ;

    [SerializeField]
    private string m_TextureName ;
 
	void Start () {
        CSLoadingTexture.LoadAndInstanceByAsync(m_TextureName, m_TexturePath, true, null, m_BG.material);
	}
	
}
