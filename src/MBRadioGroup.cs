/*
 * Makes buttons that share a groupId mutually exclusive. Each component adds its IRadioOpt to a
 * static registry in Awake and removes it in OnDestroy. SetSelectedInGroup clears every registered
 * option in the group and then selects one.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// MB版本的RadioButtonGroup，只能保证按钮互斥，不包括数值之类的东西
/// </summary>
public class MBRadioGroup : MonoBehaviour
{
  public int groupId;

  /// <summary>
  /// Static, so groups outlive scenes; a destroyed option leaves its list.
  /// </summary>
  public static Dictionary<int, List<IRadioOpt>>
    radioGroups = new Dictionary<int, List<IRadioOpt>>();

  private void Awake()
  {
    if (!radioGroups.ContainsKey(groupId)) radioGroups[groupId] = new List<IRadioOpt>();

    radioGroups[groupId].Add(GetComponent<IRadioOpt>());
  }

  private void OnDestroy()
  {
    radioGroups[groupId].Remove(GetComponent<IRadioOpt>());
  }

  public void Start()
  {
  }

  public static void SetSelectedInGroup(
    int groupId,
    IRadioOpt opt)
  {
    // This throws if no component has registered under this groupId yet.
    foreach (var o in radioGroups[groupId]) o.SetSelected(false);

    // The given option is selected even if it was never registered in the group.
    opt.SetSelected(true);
  }
}
