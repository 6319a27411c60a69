/*
 * Troop config asset for heroes, adding a prefab shown as a 3D model inside the UI.
 */
using UnityEngine;

namespace Bomb.Scripts.configs {
    [CreateAssetMenu(fileName = "Hero", menuName = "Config/Hero", order = 0)]
    public class HeroConfig : TroopConfig
    {
        [Tooltip("用于3d展示嵌入UI的")]
        public GameObject ui3DPrefab;
    }
}
