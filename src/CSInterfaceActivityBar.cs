/*
 * Draws a progress bar that splits into one equal slot per reward threshold, where the thresholds
 * are the numbers parsed from each reward's m_ID. It fills whole slots for passed thresholds plus
 * a fraction of the current one, and lays out a value label under each threshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInterfaceActivityBar : MonoBehaviour 
{
  [SerializeField]
  private UILabel m_BarValue;

  [SerializeField]
  private UISlider m_BarSlider;

  [SerializeField]
  private UILabel[] m_BarArrowValue;

  private CSItemObject m_ItemObject;

  public void SetBarData(CSActivityData ActivityData)
  {
    int _TopIndex = 0;
    int _TopTrigger = 0;
    float _BarFillValue = 0f;

    List<int> _BarTriggerArray = new List<int>();
    foreach (CSActivityReward _Reward in ActivityData.m_Reward)
    {
      // Every m_ID must parse as an int. The list must also be non-empty, because the label text
      // reads its last item.
      _BarTriggerArray.Add(int.Parse(_Reward.m_ID));
    }

    int _ProgressValue = ActivityData.m_Progress;
    foreach (int _BarTrigger in _BarTriggerArray)
    {
      if (_BarFillValue > 0f)
      {
        // On the first pass _TopIndex stays 0; after that it takes the previous threshold. For
        // example, with thresholds 10, 20, 50 and progress 25, the loop stops at [20, 50) with two
        // slots filled. That gives 2 + 5/30, about 2.17, so the slider shows about 0.72 and the
        // text reads 25/50.
        _TopIndex = _TopTrigger;
      }
      _TopTrigger = _BarTrigger;

      if (_ProgressValue >= _TopIndex && _ProgressValue < _TopTrigger)
      {
        break;
      }

      _BarFillValue += 1f;
    }

    float _AddValue = (float)(_ProgressValue - _TopIndex) / (float)(_TopTrigger - _TopIndex);
    // When progress reaches the last threshold every slot is full, and no fraction is added.
    if (_BarFillValue < _BarTriggerArray.Count)
    {
      _BarFillValue += _AddValue;
    }

    m_BarSlider.value = _BarFillValue / (float)_BarTriggerArray.Count;
    m_BarValue.text = _ProgressValue + "/" + _BarTriggerArray[_BarTriggerArray.Count - 1];

    foreach (UILabel _Label in m_BarArrowValue)
    {
      _Label.gameObject.SetActive(false);
    }

    // Labels are spread over the width minus 20 and centred on 0. For example, a width of 320 with
    // three thresholds puts the labels at -50, 50 and 150.
    int _NowWidth = (m_BarSlider.foregroundWidget.width - 20);
    int _WidthOffset = _NowWidth / 2;
    int _SubWidth = _NowWidth / _BarTriggerArray.Count;

    for (int _i = 0; _i < _BarTriggerArray.Count; _i++)
    {
      if (_i >= m_BarArrowValue.Length)
      {
        break;
      }
    
      UILabel _Label = m_BarArrowValue[_i];
      _Label.gameObject.SetActive(true);
      _Label.text = _BarTriggerArray[_i].ToString();
      
      int _PositionX = ((_i + 1) * _SubWidth) - _WidthOffset;
      _Label.transform.localPosition = new Vector3(_PositionX, _Label.transform.localPosition.y, _Label.transform.localPosition.z);
    }
  }
}
