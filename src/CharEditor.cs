/*
 * Holds the editable character: mouse drags rotate and move the model and dolly the camera,
 * SwitchPart swaps a body part for a new prefab instance, and the animation methods set parameters
 * on the part Animators. _PartPerfab, _NowPerfab and m_PartAnimator are all indexed by Part_Type
 * cast to int and must line up slot for slot.
 */
using UnityEngine;

public class CharEditor : MonoBehaviour
{
    //==================CHARCACTER
    public GameObject[] _PartPerfab;

    public GameObject[] _NowPerfab;

    public GameObject[] _HeadArray;

    public GameObject[] _HairArray;

    public GameObject[] _BodyArray;
    public GameObject[] _ClothArray;
    public GameObject[] _ShoesArray;

    public Animator[] m_PartAnimator;

    public GameObject _Model;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Left drag spins the model about its Y axis at five degrees per unit of horizontal
            // mouse motion, reversed in sign.
            float rotedegree = -5 * Input.GetAxis("Mouse X");
            _Model.transform.Rotate(0, rotedegree, 0);
        }
        if (Input.GetMouseButton(1))
        {
            float movedegree = -1 * Input.GetAxis("Mouse Y");
            // Right drag moves the camera along its own forward axis.
            Camera.main.transform.Translate(0, 0, movedegree);
        }
        if (Input.GetMouseButton(2))
        {
            float movedegreeX = 0.1f * Input.GetAxis("Mouse X");
            float movedegreeY = 0.1f * Input.GetAxis("Mouse Y");
            _Model.transform.Translate(movedegreeX, movedegreeY, 0);
        }
    }

    public void ResetCamera()
    {


        Camera.main.transform.position = new Vector3(0, 0.8f, -2);
        _Model.transform.position = new Vector3(0, 0, 0);
    }

    public void ChangeFaceAnimation(int ind,Anima_Type _type)
    {
        switch (_type)
        {
            case Anima_Type.FaceNormal:
                // Face animation lives on slot 0, and the button index selects the state through
                // this integer.
                m_PartAnimator[0].SetInteger("ComicFcial", ind);
                break;
            case Anima_Type.FaceEffect:
                m_PartAnimator[0].SetInteger("Facial_SP_effect", ind);
                break;
        }
    }

    public void ChangeActionAnimation(string _name)
    {

        // Slots 1 to 4 receive the same bool so those parts play the action together.
        m_PartAnimator[1].SetBool(_name, true);
        m_PartAnimator[2].SetBool(_name, true);
        m_PartAnimator[3].SetBool(_name, true);
        m_PartAnimator[4].SetBool(_name, true);
    }

    public void SwitchPart(int ind, Part_Type _type)
    {
        int TypeIndex = (int)_type;
        Animator Anim;

        // The old part's Animator and local pose are read before Destroy; Unity defers destruction
        // to the end of the frame, so these references still work below.
        Anim = _NowPerfab[TypeIndex].GetComponent<Animator>();
        Transform LastTransform;
        LastTransform = _NowPerfab[TypeIndex].transform;
        Destroy(_NowPerfab[TypeIndex]);

        GameObject obj = null;
        switch (_type)
        {
            case Part_Type.Head:         

                obj = Instantiate(_HeadArray[ind]) as GameObject;
                break;
            case Part_Type.Hair:

                obj = Instantiate(_HairArray[ind]) as GameObject;
                break;
            case Part_Type.Cloths:

                obj = Instantiate(_BodyArray[ind]) as GameObject;
                break;
            case Part_Type.Shoes:

                obj = Instantiate(_ShoesArray[ind]) as GameObject;
                break;
        }


        // The new part takes the old one's local position and rotation under the part's parent,
        // reuses the old controller, and is stored back in m_PartAnimator so later animation calls
        // reach it.
        obj.transform.parent = _PartPerfab[TypeIndex].transform;
        obj.transform.localPosition = LastTransform.transform.localPosition;
        obj.transform.localRotation = LastTransform.transform.localRotation;

        _NowPerfab[TypeIndex] = obj;

        Animator mAnim =  obj.GetComponent<Animator>();
        mAnim.runtimeAnimatorController = Anim.runtimeAnimatorController;
        m_PartAnimator[TypeIndex] = mAnim;
    }
}
