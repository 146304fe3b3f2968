/*
 * Holds one entry's image id, text and the reward lists for one draw and ten draws, parsed from
 * tabular text through CSDatabase.ParseTextData. Only rows whose first two fields match the given
 * type and event are used. A changed image id for the current network deletes that type's cached
 * image file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LotteryDetialItemArray
{
	public string ImageID;

	public string GachaTxt;

	public List<string> RewardOne;

	public List<string> RewardTen;

	public LotteryDetialItemArray()
	{
		this.RewardOne = new List<string>();
		this.RewardTen = new List<string>();
	}

	public void PraseLotteryEventData(string text, string _type, string _event)
	{
		Debug.LogWarning("轉蛋資料 type:" + _type + " event:" + _event);
		// Both lists are emptied first so a repeated parse does not add to old results; a second
		// matching row would still append.
		if (this.RewardOne.Count > 0)
		{
			this.RewardOne.Clear();
		}
		if (this.RewardTen.Count > 0)
		{
			this.RewardTen.Clear();
		}
		CSDatabase.instance.ParseTextData(text, delegate(string[] fields)
		{
			if (fields[0].ToString() == _type && fields[1] == _event)
			{
				// Literal backslash-n sequences become real line breaks. The previous image id is
				// stored per network and type, and when it differs the matching png in the
				// temporary cache is deleted.
				this.ImageID = fields[2].ToString().Replace("\\n", "\n");
				string networkId = CSDataManager.s_instance.GetCurrentNetworkId().ToString();
				string @string = PlayerPrefs.GetString(networkId + "_GachaImageID" + _type);
				if (!string.IsNullOrEmpty(@string) && @string != this.ImageID)
				{
					string path = Path.Combine(Application.temporaryCachePath, networkId + "_" + _type + ".png");
					File.Delete(path);
				}
				PlayerPrefs.SetString(networkId + "_GachaImageID" + _type, this.ImageID);
				PlayerPrefs.Save();
				this.GachaTxt = fields[3].ToString().Replace("\\n", "\n");
				// Fields 4 and 5 are optional comma lists; for example "a,b" adds two entries to
				// RewardOne.
				if (fields.Length > 4)
				{
					string[] oneDrawRewards = fields[4].Split(new char[]
					{
						','
					});
					for (int i = 0; i < oneDrawRewards.Length; i++)
					{
						string reward = oneDrawRewards[i];
						this.RewardOne.Add(reward);
					}
				}
				else
				{
					Debug.LogWarning(fields[0] + " " + fields[1] + " 沒有一抽資料");
				}
				if (fields.Length > 5)
				{
					string[] tenDrawRewards = fields[5].Split(new char[]
					{
						','
					});
					for (int j = 0; j < tenDrawRewards.Length; j++)
					{
						string reward = tenDrawRewards[j];
						this.RewardTen.Add(reward);
					}
				}
				else
				{
					Debug.LogWarning(fields[0] + " " + fields[1] + " 沒有十連抽資料");
				}
			}
		});
	}
}
