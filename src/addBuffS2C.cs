/*
 * Builds an AddBuffData from the reply to a buff request and raises onRespond with the code and
 * that data. The data object exists before any check, so subscribers always get a non-null object,
 * even with -1 when "res" is missing. The code is not checked against OK. "buff", "buff_course"
 * and "coin" are read whenever they are present and not empty strings, and absent sections leave
 * the data at its defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class addBuffS2C : CSCommunication.Receiver
{
	public static event Action<int, CSRespondData.AddBuffData> onRespond;
	public override void Parse(Hashtable param)
	{
		CSRespondData.AddBuffData data = new CSRespondData.AddBuffData();
		string key = "res";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, data);
			return;
		}
        int result = int.Parse(param[key].ToString());

		key = "buff";
		// An empty-string value counts as no section.
		if (param.ContainsKey(key) && !string.IsNullOrEmpty(param[key].ToString()))
		{
			// "buff" is a table keyed by stat index. Each key is matched to a BuffParam value and
			// its number is written into the matching prop field; keys that fit no case are
			// dropped.
			foreach (DictionaryEntry item in (Hashtable)param[key])
			{
				int index = -1;
				int.TryParse  (item.Key.ToString(), out index);
				if (index == -1)
					continue;
				switch (index)
				{
					case (int)BuffParam.Jab:
						{
							// float.TryParse writes straight into the field, so an unreadable
							// value sets it to 0.
							float.TryParse(item.Value.ToString(), out data.prop.Jab);
							break;
						}

					case (int)BuffParam.Hook:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Hook);
							break;
						}
					case (int)BuffParam.Upper:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Upper);
							break;
						}
					case (int)BuffParam.Spirit:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Spirit);
							break;
						}
					case (int)BuffParam.Vigor:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Vigor);
							break;
						}
					case (int)BuffParam.Defense_Jab:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Defense_Jab);
							break;
						}
					case (int)BuffParam.Defense_Hook:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Defense_Hook);
							break;
						}
					case (int)BuffParam.Defense_Upper:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Defense_Upper);
							break;
						}
					case (int)BuffParam.Speed_Jab:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Speed_Jab);
							break;
						}
					case (int)BuffParam.Speed_Hook:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Speed_Hook);
							break;
						}
					case (int)BuffParam.Speed_Upper:
						{
							float.TryParse(item.Value.ToString(), out data.prop.Speed_Upper);
							break;
						}
					case (int)BuffParam.CritLv:
						{
							float.TryParse(item.Value.ToString(), out data.prop.CritLV);
							break;
						}
					case (int)BuffParam.BloodReply:
						{
							float.TryParse(item.Value.ToString(), out data.prop.BloodReply);
							break;
						}
					case (int)BuffParam.CritDamage:
						{
							float.TryParse(item.Value.ToString(), out data.prop.CritDamage);
							break;
						}
					case (int)BuffParam.BloodAddition:
						{
							float.TryParse(item.Value.ToString(), out data.prop.BloodAddition);
							break;
						}
					default:
						break;


				}
			}
		}

		key = "buff_course";
		if (param.ContainsKey(key) && !string.IsNullOrEmpty(param[key].ToString()))
		{
			string buffcourse = string.Empty;
			// "buff_course" maps an index to a list of numbers, which is stored in course as
			// floats under the integer key, e.g. {"3": [1, 2.5]} gives course[3] = [1, 2.5].
			foreach (DictionaryEntry item in (Hashtable)param[key])
			{
				buffcourse += item.Key + ":[";
				List<float> times = new List<float>();
				foreach (var time in (ArrayList)item.Value)
				{
					times.Add(float.Parse(time.ToString()));
					buffcourse += time + ",";
				}
				data.course.Add(int.Parse(item.Key.ToString()), times);

				buffcourse += "],";
			}
		}


		key = "coin";
		if (param.ContainsKey(key) && !string.IsNullOrEmpty(param[key].ToString()))
		{
			// Each element of the "coin" list is parsed as an int and appended in order.
			foreach (var coin in (ArrayList)param[key])
			{
				data.coin.Add(int.Parse(coin.ToString()));
			}
		}
		if (onRespond != null)
			onRespond(result, data);
	}
}
