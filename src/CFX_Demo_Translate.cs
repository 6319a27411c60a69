using UnityEngine;

// Moves an effect in the effect pack's demo scene; CFX_AutoStopLoopedEffect only disables it.
public class CFX_Demo_Translate : MonoBehaviour
{
}
