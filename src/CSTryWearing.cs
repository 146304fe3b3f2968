/*
 * Previews an equipment item on the fighting character model. TestShow maps a fragment to its
 * equipment and copies the player's body ids and six equip slots into a new NpcInfo. It places the
 * item in its slot, passes the result to CSGameManager with LoadBodyOK as the body callback, and
 * zooms the camera. Parse and Release bracket a mouse drag that Update turns into rotation, and
 * ResetShow restores the rotation and camera. With MultiTry, the first NpcInfo is reused, so later
 * items add to it.
 */
using UnityEngine;

public class CSTryWearing : MonoBehaviour
{
    [SerializeField]
    private Camera m_Camera;

    [SerializeField]
    private GameObject m_RoleTexture;

    public static bool s_TestShow;

    /// <summary>
    /// Holds five camera positions. Index 0 is the full-body view used at start and by
    /// ClickCameraMin; indexes 1 to 4 are the close-ups that ClickCameraMax picks by item type.
    /// </summary>
    private Vector3[] m_Camera768;

    private Quaternion m_InitRoleRotation;

    private CSDatabase.InventoryInfo m_InventoryInfo;

    private CSDatabase.NpcInfo _MultiTryRecord = null;

    private bool m_IsParse;

    /// <summary>
    /// int.MaxValue in all three parts means there is no drag start; Release restores it, and
    /// Update skips rotation while it is set.
    /// </summary>
    private Vector3 m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);
    void Awake()
    {
        m_InitRoleRotation = CSCharManager.instance.m_Enemy.transform.localRotation;
        // The camera renders only layer 11.
        m_Camera.cullingMask = (1 << 11);
        m_Camera768 = new Vector3[5];
        m_Camera768[0] = new Vector3(0, -0.15f, -4);
        m_Camera768[1] = new Vector3(0, 0.08f, -2);
        m_Camera768[2] = new Vector3(0, 0.4f, -2);
        m_Camera768[3] = new Vector3(0, -0.16f, -2);
        m_Camera768[4] = new Vector3(0, -0.58f, -2);
        m_Camera.transform.position = m_Camera768[0];
        m_Camera.transform.rotation = Quaternion.Euler(0, 0, 0);
        m_RoleTexture.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Rotates by the horizontal mouse movement since the last frame. For example, moving from
        // x 300 to 290 gives Delta 10, which turns the model 10 degrees around y. m_ParsePos then
        // takes the new position, so each frame adds only its own movement.
        if (m_IsParse == true && m_ParsePos != new Vector3(int.MaxValue, int.MaxValue, int.MaxValue) && m_ParsePos != Input.mousePosition)
        {

            float Delta = m_ParsePos.x - Input.mousePosition.x;
            m_ParsePos = Input.mousePosition;

            CSCharManager.instance.m_Enemy.transform.Rotate(0, Delta, 0);
        }
    }

    public bool TestShow(CSDatabase.BaseInfo info,bool MultiTry = false)
    {
        // s_TestShow becomes true even when the method then returns false.
        s_TestShow = true;
        if (info == null)
        {
            return false;
        }

        if (CSDatabase.instance.GetDataTypeById(info.m_id) == CSDatabase.DataType.Fragment)
        {
            CSDatabase.FragmentInfo fragInfo = CSDatabase.instance.GetFragmentInfoById(info.m_id);
            // Writes the equipment id into the caller's info object.
            info.m_id = fragInfo.m_correspondingEquipment;
        }
        if (CSDatabase.instance.GetDataTypeById(info.m_id) == CSDatabase.DataType.Equipment)
        {
            m_InventoryInfo = CSDatabase.instance.GetInventoryInfoById(info.m_id);
        }
        // If the id is not equipment, m_InventoryInfo keeps its earlier value; the method returns
        // false only when it is still null.
        if (m_InventoryInfo == null)
        {
            return false;
        }
        CSDatabase.NpcInfo Npcinfo = GetDefaultNpcRole();

		if (MultiTry)
		{
			if (_MultiTryRecord == null)
			{
				_MultiTryRecord = Npcinfo;
			}
			else
			{
				Npcinfo = _MultiTryRecord;
			}

		}

        // Slot indexes are 0 hair, 1 bikini, 2 gloves, 3 waist, 4 shoes and 5 accessory. Any other
        // type leaves the slots unchanged.
        switch (m_InventoryInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                Npcinfo.m_equipIn[1] = m_InventoryInfo.m_id;
                break;
            case CSDatabase.InventoryType.Gloves:
                Npcinfo.m_equipIn[2] = m_InventoryInfo.m_id;
                break;
            case CSDatabase.InventoryType.Hair:
                Npcinfo.m_equipIn[0] = m_InventoryInfo.m_id;
                break;
            case CSDatabase.InventoryType.Shoes:
                Npcinfo.m_equipIn[4] = m_InventoryInfo.m_id;
                break;
            case CSDatabase.InventoryType.Waist:
                Npcinfo.m_equipIn[3] = m_InventoryInfo.m_id;
                break;
            case CSDatabase.InventoryType.Accessory:
                Npcinfo.m_equipIn[5] = m_InventoryInfo.m_id;
                break;
        }

        // LoadBodyOK is the callback CSGameManager is given for the body load.
        CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
        CSGameManager.s_FightingNpcInfo = Npcinfo;

        ClickCameraMax();
        return true;
    }


    public void LoadBodyOK ()
    {
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
        m_RoleTexture.gameObject.SetActive(true);
    }

    public void ResetShow()
    {
        s_TestShow = false;
        // When no item is set, only s_TestShow is cleared, so a second call changes nothing else.
        if (m_InventoryInfo == null)
        {
            return;
        }
        m_InventoryInfo = null;
		_MultiTryRecord = null;
        m_IsParse = false;
        // Restores the rotation recorded in Awake and moves the camera straight to the full-body
        // view, without a tween.
        CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
        m_Camera.transform.position = m_Camera768[0];
    }

    /// <summary>
    /// Temp Prc [not Send To Server]
    /// </summary>
    /// <returns></returns>
    private PacketRoleInfo GetDefaultRole()
    {
        // Copies the body ids and the six equipped slots from CSDataCenter.m_PKRoleInfo into a new
        // packet.
        PacketRoleInfo Info = new PacketRoleInfo();
        Info.BodyFaceId = CSDataCenter.m_PKRoleInfo.BodyFaceId;
        Info.BodySkinId = CSDataCenter.m_PKRoleInfo.BodySkinId;
        Info.BodyBreastId = CSDataCenter.m_PKRoleInfo.BodyBreastId;
        Info.SetEquipIn((int)CSDatabase.EquipOrder.Bikini, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Bikini]);
        Info.SetEquipIn((int)CSDatabase.EquipOrder.Gloves, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Gloves]);
        Info.SetEquipIn((int)CSDatabase.EquipOrder.Hair, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Hair]);
        Info.SetEquipIn((int)CSDatabase.EquipOrder.Shoes, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Shoes]);
        Info.SetEquipIn((int)CSDatabase.EquipOrder.Waist, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Waist]);
        Info.SetEquipIn((int)CSDatabase.EquipOrder.Accessory, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Accessory]);


        return Info;
    }

    private CSDatabase.NpcInfo GetDefaultNpcRole()
    {
        PacketRoleInfo role = GetDefaultRole();
        CSDatabase.NpcInfo info = new CSDatabase.NpcInfo();
        info.m_faceId = role.BodyFaceId;
        info.m_skinId = role.BodySkinId;
        info.m_breastId = role.BodyBreastId;
        // A fresh array is created on each call, so the slot writes in TestShow do not reach the
        // player's role data.
        info.m_equipIn = new string[6];
        for (int i = 0; i < 6; i++)
        {
            info.m_equipIn[i] = role.EquipIn[i];
        }
        return info;
    }

    /// <param name="Pos"></param>
    private void CameraMove(Vector3 Pos)
    {
        // Kills any running camera tween before starting a new 0.5-second move, so moves never
        // overlap.
        Holoville.HOTween.HOTween.Kill(m_Camera.transform);
        Holoville.HOTween.TweenParms tp = new Holoville.HOTween.TweenParms();
        tp.AutoKill(true);
        tp.Prop("position", Pos);
        Holoville.HOTween.HOTween.To(m_Camera.transform, 0.5f, tp);

    }

    public void ClickCameraMin()
    {
        CameraMove(m_Camera768[0]);
    }

    public void ClickCameraMax()
    {
        // Throws a NullReferenceException if called before TestShow or after ResetShow. Hair and
        // accessory use the highest view (y 0.4), bikini and waist y 0.08, gloves y -0.16 and
        // shoes the lowest (y -0.58).
        switch (m_InventoryInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                CameraMove(m_Camera768[1]);
                break;
            case CSDatabase.InventoryType.Gloves:
                CameraMove(m_Camera768[3]);
                break;
            case CSDatabase.InventoryType.Hair:
                CameraMove(m_Camera768[2]);
                break;
            case CSDatabase.InventoryType.Shoes:
                CameraMove(m_Camera768[4]);
                break;
            case CSDatabase.InventoryType.Waist:
                CameraMove(m_Camera768[1]);
                break;
            case CSDatabase.InventoryType.Accessory:
                CameraMove(m_Camera768[2]);
                break;
        }
    }

    public void Parse()
    {
        m_IsParse = true;
        // Records where the press started; Update rotates from this point while the press lasts.
        m_ParsePos = Input.mousePosition;
    }

    public void Release()
    {
        m_IsParse = false;
        m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);
    }
}
