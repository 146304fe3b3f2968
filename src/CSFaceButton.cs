/*
 * A list button for facial or action animations: Init stores an index, name and type, and
 * SelectFace sends face types to CharEditor by index and action types by name.
 */
using UnityEngine;

public class CSFaceButton : MonoBehaviour
{

    public CharEditor _CE;

    public UILabel _Label;

    public Anima_Type _Type;

    int _Index;

    string _Name;

    string[] _Face = new string[] { "正常", "喜歡", "開心", "傷心", "憤怒" ,"其他" };
    string[] _Effect = new string[] { "正常", "陰沉", "害羞", "十字繃", "注意", "青筋", "其他" };



    // Use this for initialization
    void Start()
    {

    }

    public void SelectFace()
    {
        switch (_Type)
        {
            case Anima_Type.FaceNormal:
            case Anima_Type.FaceEffect:
                _CE.ChangeFaceAnimation(_Index,_Type);
                break;
            
            case Anima_Type.CharAction:
                // The button's label text is used directly as the Animator bool parameter name, so
                // the label must match a parameter in the part controllers.
                _CE.ChangeActionAnimation(_Name);
                break;

            default:
                break;
        }


    }

    public void Init(string _name, int ind, Anima_Type _type)
    {
        _Type = _type;
        _Index = ind;
        _Name = _name;

        _Label.text = _Name;

        this.gameObject.SetActive(true);
    }

}
