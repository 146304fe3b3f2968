/*
 * During play, copies the animator's BodyTrail float into the alpha of the trail's tint colour
 * each frame and keeps its RGB.
 */
using UnityEngine;

public class CSBodyTrail : MonoBehaviour {

    public Animator m_Animator;

    public GameObject bodyTrail;

    public float  color_a;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (CSGameManager.s_GameState != GAMESTATE.GAMEING) return;

        // Renderer.material gives this renderer its own material instance, so only this trail
        // changes.
        Color _color = bodyTrail.GetComponent<Renderer>().material.GetColor("_TintColor");

        color_a = m_Animator.GetFloat("BodyTrail");

        _color = new Color(_color.r, _color.g, _color.b, color_a);

        bodyTrail.GetComponent<Renderer>().material.SetColor("_TintColor", _color);
	}

    public void OnEnableBodyTrail(bool enable)
    {
        bodyTrail.SetActive(enable);
    }
}
