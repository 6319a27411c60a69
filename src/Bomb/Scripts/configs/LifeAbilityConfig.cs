/*
 * Asset pairing an ability type with effect values whose meaning depends on that type; skills
 * reference it as a passive team bonus.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Bomb.Scripts.configs {
    [CreateAssetMenu(fileName = "LifeAbility", menuName = "Config/LifeAbility", order = 0)]
    public class LifeAbilityConfig : ScriptableObject {
        [Tooltip("类型(功能) 对应代码里的功能；某些功能需要的字段意义不同 ")]
        public AbilityType type;
        [Tooltip("效果数值")]
        public List<float> values;
    }
}
