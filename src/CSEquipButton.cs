/*
 * A list button that stores a part index and type from Init, shows the given name, and asks
 * CharEditor to swap that part when selected.
 */
using UnityEngine;

public class CSEquipButton : MonoBehaviour
{
    public CharEditor _CE;

    public UILabel _Label;

    public Part_Type _Type;

    int _Index;

    string _Name;

    // Use this for initialization
    void Start()
    {

    }

    public void SelectEquip()
    {
        _CE.SwitchPart(_Index, _Type);
    }

    public void Init(string _name,int ind, Part_Type _type)
    {
        _Type = _type;
        _Index = ind;
        _Name = _name;

        _Label.text = _Name;

        this.gameObject.SetActive(true);
    }

}
