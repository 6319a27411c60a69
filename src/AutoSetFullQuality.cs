/*
 * Applies the full quality setup from QualityUtil once, when this component starts.
 */
using UnityEngine;

public class AutoSetFullQuality : MonoBehaviour
{
    private void Start()
    {
        QualityUtil.SetUpFullQuality();
    }
}
