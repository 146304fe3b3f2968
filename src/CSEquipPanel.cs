/*
 * Builds one CSEquipButton per prefab of the panel's part type from CharEditor's arrays, naming
 * each and stacking them in a scroll view. Start runs CreateButton once and reads _CE's arrays as
 * they are at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSEquipPanel : MonoBehaviour
{

    public CharEditor _CE;

    public GameObject _ScrollView;

    public GameObject _EquipButton;

    public Part_Type _Type;
    // Use this for initialization

    void Start()
    {
        CreateButton();
    }

    public void CreateButton()
	{

        // Names are built in the switch and read back by index below, so each case adds exactly
        // _allEquip entries; a type outside the four cases leaves the count at zero and creates no
        // buttons.
        List<string> _allname = new List<string>();
        int _allEquip = 0;
        switch (_Type)
        {
            case Part_Type.Head:
                _allEquip = _CE._HeadArray.Length;
                for (int HeadCounter = 0; HeadCounter < _allEquip; HeadCounter++)
                {
                    // Head labels are offset by four, so index 0 shows number 4 while index 0 is
                    // still what SwitchPart receives.
                    _allname.Add("臉部" + (HeadCounter+4) + "C");
                }
                break;
            case Part_Type.Hair:
                _allEquip = _CE._HairArray.Length;
                for (int HairCounter = 0; HairCounter < _allEquip; HairCounter++)
                {
                    _allname.Add("髮型" + HairCounter);
                }
                break;
            case Part_Type.Cloths:
                _allEquip = _CE._BodyArray.Length;
                for (int BodyCounter = 0; BodyCounter < _allEquip; BodyCounter++)
                {
                    _allname.Add(_CE._BodyArray[BodyCounter].name + BodyCounter);
                }
                break;
            case Part_Type.Shoes:
                _allEquip = _CE._ShoesArray.Length;
                for (int ShoesCounter = 0; ShoesCounter < _allEquip; ShoesCounter++)
                {
                    _allname.Add(_CE._ShoesArray[ShoesCounter].name + ShoesCounter);
                }
                break;

        }

        for (int counter = 0; counter < _allEquip; counter++)
        {
            GameObject obj = Instantiate(_EquipButton) as GameObject;
            obj.transform.parent = _ScrollView.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
            // Buttons stack downward 40 units apart from y = 60: index 0 at 60, index 1 at 20,
            // index 2 at -20.
            obj.transform.localPosition = new Vector3(0, 60 - counter * 40, 0);

            CSEquipButton mb = obj.GetComponent<CSEquipButton>();
            mb.Init(_allname[counter],counter,_Type);
        }
    }
}
