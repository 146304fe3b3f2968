/*
 * Reads the role_setting text table into a dictionary keyed by role ID on the first lookup;
 * GetRoleDataByID returns the row for an ID, or null. The shared instance is created lazily by
 * that lookup, so the table is read only once while s_instance stays set. Later changes to the
 * file are not seen.
 */
using UnityEngine;
using System.Collections.Generic;


public class CSRoleSettingData
{
    /// <summary>
    /// Set only by GetRoleDataByID; while it is null, the next lookup builds it and loads the
    /// table.
    /// </summary>
    public static CSRoleSettingData s_instance = null;

    public class CSRoleData
    {
        public string m_RoleID;               // 角色ID
        public Vector2 m_RoleSize;             // 角色大小
        public Color m_RoleColor;            // 角色顏色
        public int m_FaceDir;                      // 角色朝向

        public Vector2 m_OffsetPos;            // 角色偏移
        public Vector2 m_FaceOffset;           // 角色身上標示偏移
        public string m_FaceDefault;         // 角色身上預設標示

        public Vector2 m_FaceSize;             // 角色顏色大小
        public Vector2 m_RoleSelectSize;       // 角色挑選大頭貼尺寸

        /// <summary>
        /// The default of 10 applies to rows with only 16 fields, because the loader reads field 16
        /// only when it is present.
        /// </summary>
        public float m_TalkStandbyTime = 10;         // 角色待機隨機對話的時間
    };

    // 角色設定表
    Dictionary<string, CSRoleData> m_RoleSettingData = new Dictionary<string, CSRoleData>();


    // 讀取表單資料
    void LoadStringTable()
    {
        // 載入檔案
        string data = CSDatabase.instance.LoadTextData("role_setting", "UrlFile", true);

        // 解析字串
        CSDatabase.instance.ParseTextData(data, (fields) =>
        {
            // If a role ID appears twice, the Add at the end of this callback throws
            // ArgumentException and stops the load.
            CSRoleData tmpData = new CSRoleData();


            // Each row needs at least 16 fields in this order. A shorter row throws
            // IndexOutOfRangeException, and a field that is not a number where one is parsed
            // throws FormatException.
            tmpData.m_RoleID = fields[0];
            tmpData.m_RoleSize = new Vector2(int.Parse(fields[1]), int.Parse(fields[2]));
            // Channels are stored as 0–255 and scaled to Unity's 0–1 range, with alpha left at 1;
            // for example, 255, 128, 0 becomes 1, about 0.502, 0.
            tmpData.m_RoleColor = new Color(float.Parse(fields[3]) / 255.0f, float.Parse(fields[4]) / 255.0f, float.Parse(fields[5]) / 255.0f);
            tmpData.m_FaceDir = int.Parse(fields[6]);

            tmpData.m_OffsetPos = new Vector2(int.Parse(fields[7]), int.Parse(fields[8]));
            tmpData.m_FaceOffset = new Vector2(float.Parse(fields[9]), float.Parse(fields[10]));
            tmpData.m_FaceDefault = fields[11];

            tmpData.m_FaceSize = new Vector2(int.Parse(fields[12]), int.Parse(fields[13]));

            tmpData.m_RoleSelectSize = new Vector2(int.Parse(fields[14]), int.Parse(fields[15]));

            if (fields.Length > 16)
            {
                tmpData.m_TalkStandbyTime = float.Parse(fields[16]);    // 角色待機隨機對話的時間
            }
            
            // 放入角色設定Table
            m_RoleSettingData.Add(tmpData.m_RoleID, tmpData);
            
        });
    }


    // 取得單一角色的資料
    public static CSRoleSettingData.CSRoleData GetRoleDataByID(string RoleID)
    {
        // 若是還沒初始化，就先做初始化 (讀取角色設定表)
        if (s_instance == null)
        {
            // Assigned before loading, so if LoadStringTable throws, s_instance keeps a partly
            // filled table and later calls do not load it again.
            s_instance = new CSRoleSettingData();
            s_instance.LoadStringTable();
        }

        // 若有ID的資料，就回傳
        if (s_instance.m_RoleSettingData.ContainsKey(RoleID))
        {
            return s_instance.m_RoleSettingData[RoleID];
        }

        // 沒找到該ID，回傳Null
        return null;
    }
}
