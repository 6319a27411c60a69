/*
 * An asset holding a projectile's tuning: prefab, speed, explosion radius, refraction count on
 * hit, and whether it lands by height. New assets are made from the Config/Projectile create menu.
 */
using UnityEngine;
using Bomb.Scripts.configs;

namespace DefaultNamespace.configs
{
    [CreateAssetMenu(fileName = "Projectile", menuName = "Config/Projectile", order = 0)]
    public class ProjectileConfig : ScriptableObject
    {
        public GameObject assetPrefab;
        public float speed;
        public float explodeRadius;
        /// <summary>
        /// 是否在命中时产生一个折射 额外射出分散 ，默认0次 即不折射
        /// </summary>
        [Tooltip("是否在命中时产生一个折射 额外射出分散 ，默认0次 即不折射")]
        public int refractTimes;
        /// <summary>
        /// 子弹按高度落地
        /// </summary>
        public bool compactOnFloor = true;

    }
}
