/*
 * Preloads effect prefabs in three stages and caches them by name for later lookup. Stage 0
 * gathers effect IDs from the enemy's skills, stage 1 from the player's skills, and stage 2 adds
 * fixed hit, trail and glove-trail names. Each stage loads its list one entry at a time, and each
 * load's callback advances the index and then the stage. GetEffect returns either the cached
 * object itself or a fresh copy, a choice fixed when the prefab was loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSLoadEffectObj : MonoBehaviour {

	public static CSLoadEffectObj s_instance;

	/// <summary>
	/// Maps names to loaded effects. Only LoadEffectFinish fills it, and a name already present is
	/// skipped rather than loaded again.
	/// </summary>
	public Dictionary<string, CSEffectObject> m_effect = new Dictionary<string, CSEffectObject> ();
	/// <summary>
	/// Holds the current stage, 0 to 2; moving past 2 ends loading.
	/// </summary>
	private int m_InitEffectStage;
	private ArrayList m_EffectList = new ArrayList();
	/// <summary>
	/// Points into m_EffectList at the entry being loaded. LoadEffectFinish uses it to name the
	/// result, so only one load can be in flight at a time.
	/// </summary>
	private int m_AccIndex;

	//-------------------------------------------------------------------
	public class CSEffectObject{
		public GameObject m_Effect;
		public bool m_IsClone ;
	}

	//-------------------------------------------------------------------
	void Awake () {
		s_instance = this;
	}
	
	void OnDestroy () {
		s_instance = null;
	}

    /// <summary>
    /// Starts the chain at stage 0. Loading then continues asynchronously, stage by stage, through
    /// the load callbacks.
    /// </summary>
    public void InitEffect()
    {
        InitEffectStage(0);
    }

    private void InitEffectStage(int Stage)
    {
        m_InitEffectStage = Stage;
        m_AccIndex = 0;
        CSRoleFightInfo BossData = null;

        if (Stage == 0)
        {
            BossData = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
        }
        else if (Stage == 1)
        {
            BossData = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        }
        else if (Stage == 2)
        {
            // Stage 2 does not reset m_EffectList, so stage 1's names are still in it. With
            // m_AccIndex back at 0, those names are revisited but finish at once, because m_effect
            // already holds them.
            CheckEffectList("FX_Hit_01");
            CheckEffectList("FX_Hit_02");
            CheckEffectList("FX_Hit_03");
            CheckEffectList("FX_Hit_04Guad");
            CheckEffectList("FX_Hit_Guard");
            CheckEffectList("FX_Trail");
            CheckEffectList("FX_Skill_P011");
            // Both trail names come from the gloves of the enemy and player controls; equal qualities
            // add only one name, because CheckEffectList drops duplicates.
            int glovequality = CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_GloveQuality;
            CheckEffectList("FX_Trail_" + glovequality);
            glovequality = CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_GloveQuality;
            CheckEffectList("FX_Trail_" + glovequality);
            CheckEffectList("FX_Combination");
            CheckEffectList("FX_Weakup_G");
            CheckEffectList("FX_BrokeModel");
        }

        // Stages 0 and 1 start from a fresh list; skills without info add no names.
        if (BossData != null)
        {
            m_EffectList = new ArrayList();
            foreach (CSSkillData obj in BossData.m_SkillData)
            {
                if (obj.m_SkillInfo == null)
                    continue;
                foreach (string skillID in obj.m_SkillInfo.m_effectID)
                {
                    CheckEffectList(skillID);
                }
            }
        }

		// load all effect
		if(m_EffectList != null && m_EffectList.Count >0){
			LoadEffect(m_EffectList , m_AccIndex);
		}
		else{
			LoadEffectFinish( null );
		}
	}

	/// <summary>
	/// A linear scan keeps names unique in load order; adding "FX_Trail_3" twice leaves one entry.
	/// </summary>
	private void CheckEffectList(string _SkillID) {
		bool exit = false;
		foreach(string usedSkillID in m_EffectList) {
			if(usedSkillID == _SkillID) {
				exit = true;
				break;
			}
		}
		if(!exit) {
			m_EffectList.Add(_SkillID);
		}		
	}
    //-------------------------------------------------------------------
    // Load 特效
    //-------------------------------------------------------------------
    private void LoadEffect(ArrayList EffectList, int AccIndex)
    {
        // Already cached names finish synchronously, so a run of cached names recurses through
        // LoadEffectFinish without waiting.
        if (m_effect.ContainsKey(EffectList[AccIndex].ToString()))
        {
            LoadEffectFinish(null);
        }
		else
		{
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(EffectList[AccIndex].ToString(), "Prefab/Effect", true, LoadEffectFinish, gameObject);
		}
    }

    /// <summary>
    /// A null GO, from a cached name or an empty list, only advances the index.
    /// </summary>
    private void LoadEffectFinish(GameObject GO)
    {
        if (GO != null)
        {
            CSEffectObject EffectObj = new CSEffectObject();
            EffectObj.m_Effect = GO;

            // An effect with a destroy script, curve animation or trail renderer anywhere among
            // its children is copied on each GetEffect. Otherwise the single loaded instance is
            // reused.
            if (GO.gameObject.GetComponentInChildren<CSEffect_Destroy>() == null &&
                GO.gameObject.GetComponentInChildren<NcCurveAnimation>() == null &&
                GO.gameObject.GetComponentInChildren<TrailRenderer>() == null)
            {
                EffectObj.m_IsClone = false;
            }
            else
            {
                EffectObj.m_IsClone = true;
            }
            // This uses the name at m_AccIndex, which still points at the entry whose load just
            // finished.
            m_effect.Add(m_EffectList[m_AccIndex].ToString(), EffectObj);
            GO.SetActive(false);
        }
        m_AccIndex++;

        // Load Next
        if (m_AccIndex < m_EffectList.Count)
        {
            LoadEffect(m_EffectList, m_AccIndex);
        }
        else
        {
            m_InitEffectStage++;
            // Load Next State
            if (m_InitEffectStage <= 2)
                InitEffectStage(m_InitEffectStage);
        }
    }

	//-------------------------------------------------------------------
	public GameObject GetEffect( string Name ){
		if( string.IsNullOrEmpty(Name)){
			Debug.Log("特效名稱是空字串");
			return null;
		}

		if( !m_effect.ContainsKey(Name) ){
			Debug.Log("找不到特效名稱:"+Name);
			return null;
		}

        GameObject m_TempEffect = m_effect[Name].m_Effect;

        // A cached entry whose object is gone yields a new empty GameObject rather than null.
        if (m_TempEffect == null)
        {
            Debug.Log("GetEffect error !! " + Name);
            return new GameObject();
        }

		if(m_effect[Name].m_IsClone == false){
		}
		else{
            // Copies are made at world origin and belong to the caller. A non-cloned effect is the
            // shared cached object, so two calls return the same instance.
            m_TempEffect = (GameObject)Object.Instantiate(m_TempEffect, Vector3.zero, Quaternion.identity);
		}
        m_TempEffect.SetActive(true);
		return m_TempEffect;
	}
}
