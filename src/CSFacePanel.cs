/*
 * Picks a fixed list of animation names by _Type in Start and creates one CSFaceButton per name in
 * the scroll view.
 */
using UnityEngine;

public class CSFacePanel : MonoBehaviour
{
    public string[] _AllMotion;
    public GameObject _ScrollView;

    public GameObject _FaceButton;

    public Anima_Type _Type;
    // Use this for initialization

    void Start()
    {

        string[] FACE = new string[]{"base_stand", "base_like", "base_happy", "base_sad", "base_angry",
        "SP01", "SP02", "SP03", "SP04", "SP05", "SP06", "SP07", "SP08"};
        string[] EFFECT = new string[] { "BFB","BFA","CFA","TFA","AFA","WFA"};
        // The action buttons send these strings unchanged as Animator bool names, so their
        // spelling and case must match the parameters exactly.
        string[] ACTION = new string[] { "LIke", "Stab","Slap", "Happy", "Faint", "Scare", "Please","Yeah","jump"};




        // A type outside the three cases leaves _AllMotion as it was, so the Inspector value is
        // used instead.
        switch (_Type)
        {
            case Anima_Type.FaceNormal:
                _AllMotion = FACE;

                break;
            case Anima_Type.FaceEffect:
                _AllMotion = EFFECT;
                break;
            case Anima_Type.CharAction:
                _AllMotion = ACTION;
                break;
        }

        CreateFaceButton();
    }

    public void CreateFaceButton()
    {
        for (int counter = 0; counter < _AllMotion.Length; counter++)
        {
            GameObject obj = Instantiate(_FaceButton) as GameObject;
            obj.transform.parent = _ScrollView.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(0, 60 - counter * 40, 0);

            CSFaceButton mb = obj.GetComponent<CSFaceButton>();
            // For face types CharEditor writes this list position straight into an Animator
            // integer, so reordering the arrays changes which state each button selects.
            mb.Init(_AllMotion[counter],counter,_Type);
        }
    }
}
