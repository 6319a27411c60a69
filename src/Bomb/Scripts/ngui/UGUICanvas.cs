/*
 * Creates screen bars that follow units. Each factory clones its prefab under the LifeBars
 * transform, takes the bar component from the clone, and binds it to the given troop or hero
 * controller before returning it.
 */
using UnityEngine;
using utils;

namespace Bomb.Scripts.ngui
{
    public class UGUICanvas : MonoBehaviour
    {
        public GameObject LifeBarPrefab;
        public GameObject HeroBarPrefab;
        /// <summary>
        /// 血条挂接，世界坐标中的挂接点
        /// </summary>
        public RectTransform LifeBars;

        public gui.LifeBar CreateLifeBar(TroopController troopController)
        {
            var lifeBarComponent = Instantiate(LifeBarPrefab, LifeBars).GetComponent<gui.LifeBar>();
            lifeBarComponent.BindTroop(troopController);
            return lifeBarComponent;
        }
        public Bomb.Scripts.ugui.HeroBar CreateHeroBar(HeroController heroController)
        {
            var heroBarComponent = Instantiate(HeroBarPrefab, LifeBars).GetComponent<Bomb.Scripts.ugui.HeroBar>();
            heroBarComponent.BindTroop(heroController);
            return heroBarComponent;
        }
    }
}
