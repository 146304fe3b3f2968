/*
 * Static helpers with no state of their own, used across the game. They cover recursive Transform
 * searches by exact or partial name, either down through children or up through parents, and
 * conversions of Unix-epoch seconds or milliseconds into dates and localized time strings. The
 * HOTween wrappers each build a TweenParms with auto-kill, ease, delay and an optional completion
 * callback, then start a tween on a named property. The rest are field readers for split string
 * data that return sentinel values, plus NGUI sprite, label and rank-number setters. Searches
 * return the first match of a depth-first recursion, and the tween wrappers return at once while
 * the animation runs on HOTween's update.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSCommonFunctionScript : MonoBehaviour
{

	/// <summary>
	/// Depth-first, pre-order search: the node itself is tested before its children, and each
	/// child's whole subtree is searched before the next sibling, so the first exact match in that
	/// order is returned, or null if none exists or current is null.
	/// </summary>
	public static Transform GetChildByEquals(Transform current,string childname)
	{
		if( current == null )
		{
			return null;
		}
		
		if( current.name.Equals(childname) == true )
		{
			return current;
		}
		else
		{
			foreach( Transform child in current )
			{
				Transform objinchild = GetChildByEquals(child,childname);
				if( objinchild != null )
				{
					return objinchild;
				}
			}
			return null;
		}
	 }

	/// <summary>
	/// Same order as GetChildByEquals but matches any name containing childname; an empty childname
	/// therefore matches current itself.
	/// </summary>
	public static Transform GetChildByContains(Transform current,string childname)
	{
		if( current == null )
		{
			return null;
		}
		
		if( current.name.Contains(childname) == true )
		{
			return current;
		}
		else
		{
			foreach( Transform child in current )
			{
				Transform objinchild = GetChildByContains(child,childname);
				if( objinchild != null )
				{
					return objinchild;
				}
			}
			return null;
		}
	 }

	/// <summary>
	/// Walks up the parent chain starting with current itself; the recursion ends with null once it
	/// steps past the root.
	/// </summary>
	public static Transform GetParentByContains(Transform current,string parentname)
    {
		if( current == null )
		{
			return null;
		}
		
		if( current.name.Contains(parentname) == true )
		{
			return current;
		}
	
		return GetParentByContains(current.parent,parentname);
	}

	/// <summary>
	/// Exact-name variant of GetParentByContains; current is checked before any ancestor.
	/// </summary>
	public static Transform GetParentByEquals(Transform current,string parentname)
	{
		if( current == null )
		{
			return null;
		}
			
		if( current.name.Equals(parentname) == true )
		{
			return current;
		}
			
		return GetParentByEquals(current.parent,parentname);
	}

	/// <summary>
	/// Sets the layer on current and, recursively, on every descendant Transform.
	/// </summary>
	public static void SetLayerRecursively(Transform current,int layer)
    {
		if( current == null )
		{
			return;
		}
		
		current.gameObject.layer = layer;
		
		foreach( Transform child in current )
		{
			SetLayerRecursively(child,layer);
		}
	}

	/// <summary>
	/// Adds the seconds to the epoch start and joins year, month and day with dots without zero
	/// padding, so month 3 prints as 3, not 03; unlike GetTime no hour offset is added.
	/// </summary>
	public static string TimeLongToYearMonthDay(long time)
	{
		//取得時間
		DateTime NowTime =new DateTime(1970, 1, 1, 0, 0, 0, 0);	
		NowTime= NowTime.AddSeconds(time);
		string TimeTemp=NowTime.Year+"."+NowTime.Month+"."+NowTime.Day;

		return TimeTemp;
	}

	/// <summary>
	/// Epoch seconds to a DateTime shifted forward by seven hours.
	/// </summary>
	public static DateTime GetTime(long time)
	{
		//取得時間
		DateTime NowTime =new DateTime(1970, 1, 1, 0, 0, 0, 0);	
		NowTime= NowTime.AddSeconds(time);
		NowTime = NowTime.AddHours(7);
		
		return NowTime;
	}
	
	/// <summary>
	/// Same as GetTime but takes milliseconds since the epoch.
	/// </summary>
	public static DateTime GetTimeOfMilliseconds(long time)
	{
		//取得時間
		DateTime NowTime =new DateTime(1970, 1, 1, 0, 0, 0, 0);
		NowTime= NowTime.AddMilliseconds(time);
		NowTime = NowTime.AddHours(7);
		
		return NowTime;
	}

	/// <summary>
	/// Count chooses the layout, e.g. for 90061 seconds (1 day, 1 hour, 1 minute, 1 second): Count
	/// 4 gives 01:01:01:01, Count 3 folds days into hours and gives 25:01:01, Count 2 gives 01:01,
	/// Count 1 prints only the minutes, and values outside 1 to 4 return an empty string.
	/// </summary>
	public static string TimeLongToString(long time,int Count=3)
	{
		TimeSpan t = TimeSpan.FromSeconds(time);
		string TimeTemp=string.Empty;
		if(Count==4)
		{
			TimeTemp=string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",
			                      t.Days,
			                      t.Hours,
			                      t.Minutes,
			                      t.Seconds);
		}
		else if(Count==3)
		{
			TimeTemp=string.Format("{0:D2}:{1:D2}:{2:D2}",
			                       t.Hours+t.Days*24,
			                       t.Minutes,
			                       t.Seconds);
		}
		else if(Count==2)
		{
			TimeTemp=string.Format("{0:D2}:{1:D2}",
			                       t.Minutes,
			                       t.Seconds);
		}
		else if(Count==1)
		{
			TimeTemp=string.Format("{0:D2}",
			                       t.Minutes,
                                   t.Seconds);
		}

		return TimeTemp;
	}

	/// <summary>
	/// Fills the localized RankTime_0 template by replacing ## with days, @@ with hours and $$ with
	/// minutes, each padded to two digits; seconds are not shown.
	/// </summary>
	public static string TimeLongToStringCht(long time)
	{
		TimeSpan t = TimeSpan.FromSeconds(time);
		string TimeTemp=Localization.Get("RankTime_0");
			TimeTemp=TimeTemp.Replace("##",string.Format("{0:D2}",t.Days));
			TimeTemp=TimeTemp.Replace("@@",string.Format("{0:D2}",t.Hours));
			TimeTemp=TimeTemp.Replace("$$",string.Format("{0:D2}",t.Minutes));

		return TimeTemp;
	}

	/// <summary>
	/// Picks the largest whole unit that is at least one and inserts the count at ## in a localized
	/// template: 200000 seconds gives 2 with PVP_Day, 7200 gives 2 with PVP_Hour, and anything
	/// under a minute, including zero or negative input, reports 1 with PVP_Min.
	/// </summary>
	public static string TimeLongToShowString(long _Time)
	{
		string StrTime=string.Empty;
		long RankTime=0;
		
		RankTime=_Time/(24*60*60); ///取天數
		
		if(RankTime>0)
		{
			StrTime="PVP_Day";
		}
		else
		{
			RankTime=_Time/(60*60); ///取小時
			if(RankTime>0)
			{
				StrTime="PVP_Hour";
			}
			else
			{
				StrTime="PVP_Min";
				RankTime=_Time/(60);
				if(RankTime<=0)
				{
					RankTime=1;
				}
			}
		}
		
		string TimeStr=Localization.Get(StrTime);
		TimeStr=TimeStr.Replace("##",RankTime.ToString());
		
		return TimeStr;
	}

	///---------- 動畫函式 start
	///------------------------------------------------------------------------
	///Method: 逐漸縮放歸1
	///------------------------------------------------------------------------
	public static void ScaleUpToNormal(Transform obj,float blendingtime,float scale,EaseType type,
	                                   TweenDelegate.TweenCallback tc=null)
	{
		// The current scale is captured as the tween's end value.
		Vector3 scalevalue=obj.localScale;
		Holoville.HOTween.TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Prop("localScale",scalevalue);
		parms.Ease(type);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}
		
		HOTween.To(obj,blendingtime,parms);
		
		// Set after HOTween.To so the tween runs from this scaled size back to the captured one;
		// e.g. a unit scale with scale 0.5 starts at half size and grows back to 1.
		obj.localScale=scalevalue*scale;
	} ///ScaleUp
	
	public static void ZeroToNormal(Transform obj,float blendingtime,EaseType type,TweenDelegate.TweenCallback tc=null,float delay=0f)
	{
		Vector3 scalevalue=obj.localScale;
		Holoville.HOTween.TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Prop("localScale",scalevalue);
		parms.Ease(type);
		parms.Delay(delay);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}
		
		HOTween.To(obj,blendingtime,parms);
		
		// Collapsed to zero after the tween is created, so the object grows from nothing back to
		// the captured scale once the delay passes.
		obj.localScale=Vector3.zero;
	}

	/// <summary>
	/// Returns the first component of the given type found depth-first, testing trans before its
	/// children; null when trans is null or nothing matches.
	/// </summary>
	public static Component  GetCompomentDownward(Transform trans,Type type)
    {
		Component rtncom=null;
		
		if(trans==null)
		{
			return rtncom;
		}

		rtncom=trans.GetComponent(type);
		
		if(rtncom!=null)
		{
			return rtncom;
		}
		else
		{
			foreach(Transform itm in trans)
			{
				rtncom=GetCompomentDownward(itm,type);
				if(rtncom!=null)
				{
					return rtncom;
				}
			}

			return null;
		}
	}

	public static void Shake(Transform obj,float time,
	                         Vector3 dir,
	                         float shakeAmplitude = 0.1f,
                             float shakePeriod = 0.12f,
	                         Holoville.HOTween.Core.TweenDelegate.TweenCallback tc=null,
	                         float delay=0f,
	                         EaseType type=EaseType.Linear)
	{	
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Delay(delay);
		parms.Ease(type);
		parms.Prop("localPosition",dir);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		// Amplitude and period go straight to HOTween.Shake; dir is supplied as the localPosition
		// value in parms.
		HOTween.Shake(obj,time,parms,shakeAmplitude,shakePeriod);
	}

	public static void ScaleBlendingToValue(UnityEngine.Object obj,
	                                        float blendingtime,
	                                        float scalevalue,
	                                        Holoville.HOTween.Core.TweenDelegate.TweenCallback tc=null,
	                                        float delay=0)
	{
		// Tweens a property named scale on obj, with the ease fixed to EaseOutSine.
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Prop("scale",scalevalue);
		parms.Ease(EaseType.EaseOutSine);
		parms.Delay(delay);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);
	} ///ScaleBlending
	
		public static void AlphaAndScale(UIRect panel,
	                                float InitAlpha,float InitScale,float BlendingTime)
	{
		 // Snaps alpha and uniform scale to their start values and tweens each back to 1; a value
		 // already equal to 1 starts no tween, and this overload has no delay or callback.
		 if(InitAlpha!=1)
        {
			panel.alpha=InitAlpha;
            AlphaBlending(panel,BlendingTime,1,null,0,EaseType.EaseOutSine);
        }
        if (InitScale != 1)
        {
			panel.transform.localScale=new Vector3(InitScale,InitScale,InitScale);
            LocalScaleTo(panel.transform, new Vector3(1, 1, 1), BlendingTime, EaseType.Linear);
        }
	}
	public static void AlphaAndScale(UIRect panel,
	                                 float InitAlpha, float InitScale, float BlendingTime, EaseType type, TweenDelegate.TweenCallback tc=null, float delay=0)
    {
        // The callback and the chosen ease go only to the scale tween, so with InitScale equal to
        // 1 the callback is never invoked; the alpha tween keeps EaseOutSine but shares the delay.
        if (InitAlpha != 1)
        {
            panel.alpha=InitAlpha;
            AlphaBlending(panel, BlendingTime, 1, null, delay,EaseType.EaseOutSine);
        }
        if (InitScale != 1)
        {
            panel.transform.localScale = new Vector3(InitScale, InitScale, InitScale);
            LocalScaleTo(panel.transform, new Vector3(1, 1, 1), BlendingTime, type, tc, delay);
        }
    }

	public static void AlphaBlending(UnityEngine.Object obj,
	                                 float blendingtime,
	                                 float AlphaValue,
	                                 Holoville.HOTween.Core.TweenDelegate.TweenCallback tc=null,
	                                 float delay=0,
                                     EaseType type=EaseType.EaseOutSine,
                                     UpdateType updateType = UpdateType.Update)
	{
		// Tweens a property named alpha; updateType selects which HOTween update loop advances the
		// fade.
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Prop("alpha",AlphaValue);
		parms.Ease(type);
        parms.Delay(delay);
		parms.UpdateType(updateType);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);
		
	}

	public static void BlendingToOne(UnityEngine.Object obj,string varname,
	                                 float blendingtime,EaseType type,Holoville.HOTween.Core.TweenDelegate.TweenCallback tc=null,
	                                 float delay=0)
	{
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		// varname names the property of obj that is tweened to 1.
		parms.Prop(varname,1f);
		parms.Ease(type);
		parms.Delay(delay);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);

	} ///BlendingToOne
	
	public static void BlendingToZero(UnityEngine.Object obj,string varname,float blendingtime,EaseType type,TweenDelegate.TweenCallback tc=null,float delay=0)
	{
		// Counterpart of BlendingToOne that tweens the named property to 0.
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Prop(varname,0f);
		parms.Ease(type);
		parms.Delay(delay);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);
		
	}
	
	public static void LocalMoveTo(Transform obj,Vector3 position, float blendingtime, EaseType type = EaseType.Linear,
				TweenDelegate.TweenCallback tc=null,float delay=0,
	                UpdateType updateType = UpdateType.Update)
	{
		TweenParms parms = new TweenParms();
		parms.AutoKill(true);
		parms.UpdateType(updateType);
		// The target is in the parent's space, since localPosition is tweened.
		parms.Prop("localPosition", position);
		parms.Ease(type);
		parms.Delay(delay);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}

		HOTween.To(obj, blendingtime, parms);
	}
	
	public static void LocalRotateTo(Transform obj,Vector3 vectRotate, float duration)
	{
		// The third Prop argument marks vectRotate as relative, so the Transform's rotation
		// property turns by that amount from its current value, independent of time scale.
		HOTween.To(obj, duration, new TweenParms().Prop("rotation", vectRotate, true).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	public static void LocalRotateTo(Transform obj,Vector3 rotate, float blendingtime, EaseType type, Holoville.HOTween.Core.TweenDelegate.TweenCallback tc=null,float delay=0f, bool noscale=false)
	{
		Holoville.HOTween.TweenParms parms = new TweenParms();
		parms.AutoKill(true);
		parms.Prop("rotation",rotate);
		parms.Ease(type);
		parms.Delay(delay);
		// noscale makes the tween ignore Time.timeScale.
		if(noscale)
		{
			parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		}
		if(tc != null)
		{
			parms.OnComplete(tc);
		}
		HOTween.To(obj, blendingtime, parms);
	}
	
	public static void LocalScaleTo(Transform obj,Vector3 scale, float blendingtime,
										EaseType type = EaseType.Linear,TweenDelegate.TweenCallback tc=null,
	                                            float delay=0f, bool noscale=false,
	                                    UpdateType updateType = UpdateType.Update)
	{
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		parms.Prop("localScale",scale);
		parms.Ease(type);
		parms.Delay(delay);
		parms.UpdateType(updateType);
		// Applied after updateType, so noscale overrides whatever updateType was passed.
		if(noscale)
		{
			parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);

		}
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);
	}
		
	public static void ColorTo(UnityEngine.Object obj,Color color, float blendingtime,EaseType type,TweenDelegate.TweenCallback tc=null,float delay=0f, bool noscale=false)
	{
		TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		// Tweens a property named color on obj.
		parms.Prop("color",color);
		parms.Ease(type);
		parms.Delay(delay);
		if(noscale)
		{
			parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		}
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);
	}


	
	public static void FontColorTo(UnityEngine.Object obj,Color color,Color effcolor, float blendingtime,EaseType type,Holoville.HOTween.Core.TweenDelegate.TweenCallback tc=null,float delay=0f)
	{
		Holoville.HOTween.TweenParms parms = new TweenParms();						
		parms.AutoKill(true);
		// Both color and effectColor are tweened in one tween with a shared duration, ease and
		// callback.
		parms.Prop("color",color);
		parms.Prop("effectColor",effcolor);
		parms.Ease(type);
		parms.Delay(delay);
		if(tc!=null)
		{
			parms.OnComplete(tc);
		}	
		
		HOTween.To(obj,blendingtime,parms);
	}

	
	/////---------- 動畫函式 end
	
	
	/////---------- 附加效果 start

	public static void DoAddEffect(UILabel obj)
	{
		// The label reaches 1.5 scale in 0.3 seconds, and the two YoyoInverse loops bring it back
		// to its starting scale, about 0.6 seconds in all; z is fixed at 1.
		float blendingtime=0.3f;
		float initscale=1.5f;

		TweenParms parms = new TweenParms();		
		parms.AutoKill(true);
		parms.Prop("localScale",new Vector3(initscale,initscale,1));
		parms.Ease(EaseType.EaseOutQuad);
		parms.Loops(2,LoopType.YoyoInverse);
		HOTween.To(obj.transform,blendingtime,parms);	
	}
	
	/////---------- 附加效果 end
	
	
	/////----------一般函數 start
	
	public static float ClampAngle(float angle,float min=-360f,float max=360f)
	{
		// Wraps by at most one turn before clamping: -400 becomes -40, but 800 only becomes 440
		// and is then clamped to the default max of 360.
		if(angle<-360F)
			angle+=360.0F;
		if(angle>360F)
			angle-=360.0F;
		return Mathf.Clamp(angle,min,max);
	}//ClampAngle
	
	public static int GetIntData(string[] data, int index,string Error)
	{
		// An index past the end returns int.MaxValue as a missing-value sentinel, the same value
		// an unparsable entry gets.
		if(index>=data.Length)
			return int.MaxValue;
		
		int datavalue=-1;
		
		if(int.TryParse(data[index],out datavalue)==true)
        {
			return datavalue;
        }
        else
        {
			// Logged only when Error is non-empty, so callers pass empty or null to parse
			// silently.
			if(Error!=string.Empty&&Error!=null)
			{
				Debug.Log(Error+":"+data[index]);
			}

            return int.MaxValue;
        }
	}//GetIntData

	public static string GetStringData(string[] data, int index)
	{
		// Missing fields read as an empty string rather than throwing.
		if (index >= data.Length)
        {
                return string.Empty;
        }

        string datavalue = data[index];
        return datavalue;
	}

	
	public static float GetFloatData(string[] data, int index)
	{
		// float.MaxValue marks both a missing index and a failed parse.
		if(index>=data.Length)
			return float.MaxValue;
		
		float datavalue=-1.0f;
		
		if(float.TryParse(data[index],out datavalue)==true)
			return datavalue;
		else
			return float.MaxValue;
	}//GetFloatData
	public static void SetSprite(UISprite Sprite,string Name)
	{
		if(Sprite==null)
		return;
        
		Sprite.spriteName=Name;

		// The sprite is resized to the atlas entry's native size; if the atlas has no such sprite
		// the old size stays.
		if(Sprite.GetAtlasSprite()!=null)
		{
			Sprite.width=Sprite.GetAtlasSprite().width;
			Sprite.height=Sprite.GetAtlasSprite().height;
		}
	}
	
	
	public static long GetGMTInMS()
	{
		// Milliseconds since the Unix epoch in UTC, truncated to a whole long.
		return (long)(TimeZone.CurrentTimeZone.ToUniversalTime(DateTime.Now.ToUniversalTime()) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
	}

	public static void ShakePhone()
	{
	}



	public static void SetNumber(UISprite[] RankNumber,int _Rank,string Text="UI00_NumT2_",bool IsMakePixelPerfect=false)
	{
		// Every slot is hidden first, so slots beyond the digit count stay hidden.
		foreach(UISprite Number in RankNumber)
		{
			Number.gameObject.SetActive(false);
		}
	
		// Values above 99999 are capped, so at most five slots are used.
		if(_Rank>99999)
		{_Rank=99999;}
		
		_Rank=_Rank%100000;
		
		int J=0;
		// Fills slots from index 0 with the least significant digit: 305 writes 5, 0 and 3 into
		// slots 0, 1 and 2. A rank of 0 or below shows nothing, and RankNumber needs at least as
		// many entries as digits.
		while(_Rank>0)
		{
			int I=_Rank%10;
			
			RankNumber[J].gameObject.SetActive(true);
			RankNumber[J].spriteName=Text+I.ToString();
			if(IsMakePixelPerfect==true)
			{RankNumber[J].MakePixelPerfect();}
		
			_Rank=(int)_Rank/10;
			J++;
		}
	}

	public static void SetCrownIcon(UISprite CrownIcon,UISprite RankIcon,int _Rank)
	{
		// Both icons are shown only for ranks 1 to 3; other ranks hide them and leave their sprite
		// names unchanged.
		CrownIcon.gameObject.SetActive((_Rank<=3&&_Rank>0));
		RankIcon.gameObject.SetActive((_Rank<=3&&_Rank>0));

		switch(_Rank)
		{
			case 1:
				CrownIcon.spriteName="crown_01";
				RankIcon.spriteName="Rank_1st";
			break;
			case 2:
				CrownIcon.spriteName="crown_02";
				RankIcon.spriteName="Rank_2nd";
			break;
			case 3:
				CrownIcon.spriteName="crown_03";
				RankIcon.spriteName="Rank_3rd";
			break;
		}
	}

	public static void ReSetShader(GameObject go)
	{
		// GetComponentsInChildren also checks go itself; the GetComponents fallback runs only when
		// that search returns nothing.
		SkinnedMeshRenderer[] skinmeshs=go.GetComponentsInChildren<SkinnedMeshRenderer>();
		if(skinmeshs.Length==0)
		{
			skinmeshs=go.GetComponents<SkinnedMeshRenderer>();
		}
		foreach(SkinnedMeshRenderer skinmesh in skinmeshs)
		{
			foreach(Material mtl in skinmesh.materials)
			{
				// Looks the shader up again by its own name and reassigns it; renderer.materials
				// yields per-renderer instances, so only this object's materials change.
				Shader s=Shader.Find(mtl.shader.name);
				mtl.shader=s;
			}
		}

		MeshRenderer[] meshs=go.GetComponentsInChildren<MeshRenderer>();
		if(meshs.Length==0)
		{
			meshs=go.GetComponents<MeshRenderer>();
		}
		foreach(MeshRenderer mesh in meshs)
		{
			foreach(Material mtl in mesh.materials)
			{
				Shader s=Shader.Find(mtl.shader.name);
				mtl.shader=s;
			}
		}
	}

	public static string GetVersion(bool IsShowName)
	{
		// Builds v plus the scene manager's version, then the asset loader's version in
		// parentheses, then, when requested and a network is selected, that network's name
		// appended directly.
		string Value="v"+CSSceneManager.s_instance.m_Version;
			   Value=Value+"("+AssetLoader.instance.GetVersion().ToString()+")";
		if(CSNetworkManager.s_NowNetwork!=null&&IsShowName==true)
		{Value=Value+CSNetworkManager.s_NowNetwork.m_Name;}

		return Value;
	}
	
	
	public static void SetSpriteIconAuto(UISprite sprite, string IconName)
    {
		if(sprite==null)
		{
			return;
		}

			// A null or empty name clears the sprite without searching.
			if(string.IsNullOrEmpty(IconName))
			{
				sprite.spriteName=string.Empty;
				return;
			}

            // Uses the first atlas from CSDataManager that holds IconName; if several atlases
            // share the name, the dictionary's enumeration order decides.
            UIAtlas UseAtlas=null;
            Dictionary<string,UIAtlas> AtlasDic=CSDataManager.s_instance.GetAllAtlas();

            foreach(KeyValuePair<string,UIAtlas> Atlas in AtlasDic)
            {
                if(Atlas.Value.GetSprite(IconName)!=null)
                {
                    UseAtlas=Atlas.Value;
                    break;
                }
            }

            if(UseAtlas!=null)
            {
                
				sprite.atlas=UseAtlas;
                sprite.spriteName=IconName;
            }
            else
            {
				// No atlas has the icon, so the name is cleared while the current atlas stays.
				sprite.spriteName=string.Empty;
            }

    }
	
	
	public static void SetItemName(UILabel Text,string Name,Color InitColor)
    {
        string ItemName=Name;

        // A name containing [ is treated as carrying its own markup: the label color becomes white
        // and the code from CSColor.GetBBCode(InitColor) is prefixed, so the tint comes from the
        // text.
        if(ItemName.Contains("["))
        {
            Text.color=Color.white;
            ItemName=CSColor.GetBBCode(InitColor)+ItemName;
        }
        else
        {
            Text.color=InitColor;
        }
        Text.text=ItemName;
    }
	
	
	public static void InstantiateUIAnimation(CSPlayEffect attach, GameObject clone,bool autoplay=true)
    {
        if (attach == null)
            return;

        if (clone == null)
            return;

        // The clone's Animation, if any, becomes m_Animation on the CSEffect_Animation of the same
        // object; without that component the clone is still created and parented.
        Animation CLONE = InstAndReturn(attach.gameObject, clone, autoplay);
        if (CLONE != null)
        {
            CSEffect_Animation ani = attach.GetComponent<CSEffect_Animation>();
            if (ani != null)
            {
                ani.m_Animation = CLONE;
            }
        }
    }

	public static void InstantiateUIAnimation(CSEffect_Animation attach, GameObject clone, bool autoplay=true)
    {
        if (attach == null)
            return;

        if (clone == null)
            return;

        Animation CLONE = InstAndReturn(attach.gameObject, clone, autoplay);
        if (CLONE != null)
        {
                attach.m_Animation = CLONE;
        }
    }
	
	public static Animation InstAndReturn(GameObject attach, GameObject clone, bool autoplay=true)
    {
        // Instantiates clone, parents it under attach, resets local position to zero and scale to
        // one, and returns its Animation with playAutomatically set to autoplay, or null if it has
        // none.
        GameObject go = ((GameObject)GameObject.Instantiate(clone, Vector3.zero, Quaternion.identity));
        if (go != null)
        {
            go.transform.parent = attach.transform;

            go.transform.localPosition = Vector3.zero;

            go.transform.localScale = Vector3.one;
        }

        Animation ani=go.GetComponent<Animation>();
        if (ani != null)
        {
            ani.playAutomatically = autoplay;
        }

        return ani;
    }

	public static string CheckURL(string URL)
	{
		// An empty string is returned unchanged; otherwise one trailing slash is ensured, so a/b
		// becomes a/b/ and a/b/ stays.
		if(URL.Length==0)
			return URL;
		
		if(URL.Substring(URL.Length-1)!="/")
			URL+="/";
		
		return URL;
	}
	
}
