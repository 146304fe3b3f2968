/*
 * Keeps the player's hall state, built from a server Player record: currencies, level, AP,
 * training points and chapter progress. Most setters refresh CSInterfaceBasicInfo or
 * CSInterfacePVP only when those singletons exist. ServerTime anchors the local clock, and
 * repeated UpdateTime calls advance the cached now time and regenerate AP and training points one
 * interval at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class PacketHallRoad
{
	public long m_TeachingFlag = 1L;

	private int m_Coin_General;

	private int m_Coin_Virtual;

	private int m_Coin_PVP;

	private int m_Coin_Elite;

	public int Exp;

	private bool m_IsCheckUnlockLevel;

	private int m_LV;

	public int VcoinTail;

	public string Last_Use;

	public int ChapterLevel_General;

	public int ChapterLevel_Elite;

	public int ChapterLevel_EliteBattle;

	private int m_Status;

	private string m_Name;

	private float m_StartTime;

	private long m_ServerTime;

	private int m_AP;

	private long m_APNextAddTime;

	private long m_APLastAddTime;

	private int m_PT_Amount;

	public long PT_NextTime;

	private long m_PT_Time;

	public List<int> ChapterLevel_Status = new List<int>();

	private long m_NowTime;

	public Dictionary<string, int> m_ownRoles = new Dictionary<string, int>();

	public int Coin_General
	{
		get
		{
			return this.m_Coin_General;
		}
		set
		{
			this.m_Coin_General = value;
			// A negative value is logged but still stored and shown.
			if (this.m_Coin_General < 0)
			{
				Debug.LogWarning("Coin_General error:" + this.m_Coin_General);
			}
			if (CSInterfaceBasicInfo.s_instance != null)
			{
				CSInterfaceBasicInfo.s_instance.UpdateCoinGeneral();
			}
		}
	}

	public int Coin_Virtual
	{
		get
		{
			return this.m_Coin_Virtual;
		}
		set
		{
			this.m_Coin_Virtual = value;
			if (CSInterfaceBasicInfo.s_instance != null)
			{
				CSInterfaceBasicInfo.s_instance.UpdateCoinVirtual();
			}
		}
	}

	public int Coin_PVP
	{
		get
		{
			return this.m_Coin_PVP;
		}
		set
		{
			this.m_Coin_PVP = value;
			if (CSInterfacePVP.s_instance != null)
			{
				CSInterfacePVP.s_instance.UpdateCoin();
			}
		}
	}

	public int Coin_Elite
	{
		get
		{
			return this.m_Coin_Elite;
		}
		set
		{
			// Unlike the other currencies, this setter refreshes no interface.
			this.m_Coin_Elite = value;
		}
	}

	public int SkillLvMax
	{
		get;
		private set;
	}

	public int LV
	{
		get
		{
			return this.m_LV;
		}
		set
		{
			// The unlock check gets the old and new level before the new one is stored. The
			// constructor turns it off for the first load.
			if (this.m_IsCheckUnlockLevel)
			{
				CSTutorialUnlock.s_UnlockLevel(this.m_LV, value);
			}
			this.m_LV = value;
			if (CSInterfaceBasicInfo.s_instance != null)
			{
				CSInterfaceBasicInfo.s_instance.UpdateLV();
				CSInterfaceBasicInfo.s_instance.UpdateAP();
			}
			// The skill level cap follows the player level, and VIP data is rebuilt on every
			// assignment, even when the level is unchanged.
			this.SkillLvMax = this.m_LV;
			CSDataCenter.s_instance.ResetVipData();
		}
	}

	public int Status
	{
		get
		{
			return this.m_Status;
		}
		set
		{
			this.m_Status = value;
			CSFavoriteManager.s_Init();
		}
	}

	public string Name
	{
		get
		{
			return this.m_Name;
		}
		set
		{
			this.m_Name = value;
			if (CSInterfaceBasicInfo.s_instance != null)
			{
				CSInterfaceBasicInfo.s_instance.UpdateName();
			}
		}
	}

	public long ServerTime
	{
		get
		{
			return this.m_ServerTime;
		}
		set
		{
			this.m_ServerTime = value;
			// Records the local clock at the moment server time arrives, so UpdateTime can add the
			// elapsed seconds to it; ServerTime is therefore counted in seconds.
			this.m_StartTime = Time.realtimeSinceStartup;
			this.UpdateTime();
		}
	}

	public int AP
	{
		get
		{
			return this.m_AP;
		}
		set
		{
			// Only a drop from at or above the cap to below it restarts the regeneration clock at
			// the current time. For example, with a cap of 60, going from 60 to 55 makes the next
			// gain now plus the recovery interval. Increases leave the schedule alone.
			if (this.m_AP - value > 0)
			{
				int maxAP = CSDatabase.instance.GetMaxAP(this.LV);
				if (this.m_AP >= maxAP && value < maxAP)
				{
					this.APLastAddTime = this.m_NowTime;
				}
			}
			this.m_AP = value;
			if (CSInterfaceBasicInfo.s_instance != null)
			{
				CSInterfaceBasicInfo.s_instance.UpdateAP();
			}
		}
	}

	public long APLastAddTime
	{
		get
		{
			return this.m_APLastAddTime;
		}
		set
		{
			this.m_APLastAddTime = value;
			this.m_APNextAddTime = this.m_APLastAddTime + CSDataCenter.s_RecoveryAPTime;
		}
	}

	public int PT_Amount
	{
		get
		{
			return this.m_PT_Amount;
		}
		set
		{
			// Follows the same rule as AP: spending from a full pool restarts the clock. Nothing
			// is restarted while VIP data is null.
			if (CSDataCenter.s_instance.m_VIP != null && this.m_PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax && this.m_PT_Amount - value > 0)
			{
				this.PT_Time = this.m_NowTime;
			}
			this.m_PT_Amount = value;
		}
	}

	public long PT_Time
	{
		get
		{
			return this.m_PT_Time;
		}
		set
		{
			this.m_PT_Time = value;
			this.PT_NextTime = this.m_PT_Time + CSDataCenter.s_RecoveryPointTime;
		}
	}

	public PacketHallRoad(CSRespondData.Player player)
	{
		this.m_TeachingFlag = player.teaching_flag;
		CSTutorialManager.Instance.Init(this.m_TeachingFlag);
		// coin needs at least three entries or the indexer throws; a fourth entry, when present,
		// sets Coin_Elite.
		this.Coin_General = player.coin[0];
		this.Coin_Virtual = player.coin[1];
		this.Coin_PVP = player.coin[2];
		if (player.coin.Count > 3)
		{
			this.Coin_Elite = player.coin[3];
		}
		this.Exp = player.exp;
		this.Last_Use = player.last_use;
		this.m_IsCheckUnlockLevel = false;
		this.LV = player.lv;
		this.m_IsCheckUnlockLevel = true;
		this.Name = player.name;
		this.Status = player.status;
		this.VcoinTail = player.vcoin_tal;
		this.AP = player.ap;
		// Set after AP, so the server's timestamp replaces any clock the AP setter may have set.
		this.APLastAddTime = player.ap_time;
		// int.Parse throws if the progress strings are not integers.
		this.ChapterLevel_General = int.Parse(player.ch_progress);
		this.ChapterLevel_Elite = int.Parse(player.ech_progress);
		// Empty elite-battle progress leaves the value at 0. Otherwise it is offset by the first
		// elite-battle chapter ID, so "2" with ID 500 gives 502.
		if (player.eb_progress != string.Empty)
		{
			this.ChapterLevel_EliteBattle = int.Parse(player.eb_progress) + CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID;
		}
	}

	public long GetNowTime()
	{
		return this.m_NowTime;
	}

	public void UpdateTime()
	{
		long num = (long)(Time.realtimeSinceStartup - this.m_StartTime);
		this.m_NowTime = this.m_ServerTime + num;
		int maxAP = CSDatabase.instance.GetMaxAP(this.LV);
		if (this.AP < maxAP)
		{
			// Catches up every missed gain and stops early at the cap. For example, with an
			// interval of 300, next gain at 1000, now at 1650 and AP at 10 below the cap, it adds
			// at 1000, 1300 and 1600. That leaves AP at 13 and the next gain at 1900.
			while (this.m_NowTime >= this.m_APNextAddTime)
			{
				this.AP++;
				this.APLastAddTime = this.m_APNextAddTime;
				if (this.AP == maxAP)
				{
					break;
				}
			}
		}
		if (CSDataCenter.s_instance.m_VIP != null && this.PT_Amount < CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
		{
			// Training points regenerate the same way, capped by the VIP training-point maximum.
			while (this.m_NowTime >= this.PT_NextTime)
			{
				this.PT_Amount++;
				this.PT_Time = this.PT_NextTime;
				if (this.PT_Amount == CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
				{
					break;
				}
			}
		}
	}
}
