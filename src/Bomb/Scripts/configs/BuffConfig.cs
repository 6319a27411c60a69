/*
 * Defines a buff as an editor-created asset: its behaviour type, target, group, strength value,
 * effect prefabs, duration and tick interval. IsStackable marks which types may take a chosen
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Bomb.Scripts.configs {
    [CreateAssetMenu(fileName = "Buff", menuName = "Config/Buff", order = 0)]
    public class BuffConfig : ScriptableObject
    {
        [Tooltip("Buff类型(功能) 对应代码里的功能；某些功能需要的字段意义不同 ")]
        public BuffTypes buffType;
        
        [Tooltip("作用目标,只有stackable才支持选择作用目标，唯一buff都是写死")]
        public BuffTarget BuffTarget;
        
        [Tooltip("buff组，同组不叠加，只保留最新的")]
        public int BuffGroup = 0;
        
        public float value = 0.5f;
        
        public List<GameObject> EffectPrefabList;

        public float buffDuration;
        public float tickInterval;

        /// <summary>
        /// True only for WalkSpeedAdjust and DamageAdjust; every other type is treated as a unique
        /// buff.
        /// </summary>
        public bool IsStackable()
        {
            return this.buffType == BuffTypes.WalkSpeedAdjust || this.buffType == BuffTypes.DamageAdjust;
        }
    }
}
