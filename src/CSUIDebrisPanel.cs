using UnityEngine;

/// <summary>
/// A panel that keeps a static instance while alive and resets the player character's rotation when
/// it opens and closes. While it is open, it sets the camera and a rotation collider, updates the
/// hall menu, shows its menu panel and rotates the character every frame.
/// </summary>
public class CSUIDebrisPanel : MonoBehaviour
{
    public static CSUIDebrisPanel instance { get; private set; }

    void Awake()
    {
        instance = this;
        if (CSCharManager.instance != null)
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
    }

    void OnDestroy()
    {
        // Clears the static instance only if it still points here, so a newer panel's instance is
        // not wiped.
        if (instance == this)
            instance = null;

        // The reset is skipped while the application is quitting.
        if (!CSGameApplication.isQuitting && CSCharManager.instance != null)
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
    }

    void Start()
    {
        CSTakeCamera.TakeCameraTo(CSTakeCamera.CameraPosition.IdlePosition);
        CSRotateCharacter.instance.CreateRoleCollider(transform);
        CSUIBoxingHallMenu.instance.SetOnDebris();
        CSUIDebrisMenu.instance.BringPanel();
    }

    void Update()
    {
        CSRotateCharacter.instance.RotateCharacter();
    }

    public static void OpenPanel()
    {
        CSUIsManager.s_LoadMainUI("InterfaceDebrit", "InterfaceBoxingHall");
    }
}
