/*
 * Keeps a hero's name and fight-power bar over the hero on screen. Each frame it projects a point
 * above the hero's head to screen space, clamps it inside screen margins, and scales it by camera
 * distance. BindTroop stores the hero, places the bar, sets the nickname and applies the faction
 * tint. setData only stores the fight power, and its text refreshes on the next sync.
 */
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace Bomb.Scripts.ugui
{
    public class HeroBar : MonoBehaviour
    {
        public Text tf;
        public Text nameTf;
        HeroController _heroController;

        /// <summary>
        /// 血条单元，取名调整为英雄
        /// </summary>
        public RectTransform Green;

        float _fightPower;
        bool _needValidate;
        static float defaultScale = 1.5f;

        public void BindTroop(HeroController heroController)
        {
            _heroController = heroController;
            SyncTransform();
            nameTf.text = _heroController.nickname;
            ChangeColor(ConfigService.getInstance().GetFactionColor(_heroController.meFaction));
        }

        public void ChangeColor(Color tintColor)
        {
            Green.GetComponent<Image>().color = tintColor;
        }

        private void Update()
        {
            SyncTransform();
        }

        public static bool constraintInited = false;

        public void setData(float fightPower)
        {
            _fightPower = fightPower;
            _needValidate = true;
        }


        static float minX, minY, maxX, maxY;

        private static void InitConstraint()
        {
            // Margins depend on the current screen size, so recomputing them every sync follows
            // resolution changes. With 1.5 on a 1920×1080 screen, x stays within 60 to 1860 and y
            // within −12 to 990.
            minX = defaultScale * 40;
            maxX = Screen.width - defaultScale * 40;
            minY = -8 * defaultScale;
            maxY = Screen.height - 60 * defaultScale;
        }

        private void SyncTransform()
        {
            // Unity's bool check on the controller becomes false once the hero object is
            // destroyed, and the bar then stops moving.
            if (_heroController)
            {
                InitConstraint();

                Vector3 targetPos = _heroController.transform.position;
                targetPos.y += _heroController.height * _heroController.CalcSelfScale();
                Vector3 uiPlace = Camera.main.WorldToScreenPoint(targetPos);

                bool needScale = false;
                // A negative z means the point is behind the camera, so the bar is pinned to the
                // bottom margin and drawn at the fixed scale.
                if (uiPlace.z < 0)
                {
                    needScale = true;
                    uiPlace.y = minY;
                }
                if (uiPlace.x < minX)
                {
                    uiPlace.x = minX;
                    needScale = true;
                }
                else if (uiPlace.x > maxX)
                {
                    uiPlace.x = maxX;
                    needScale = true;
                }
                if (uiPlace.y < minY)
                {
                    uiPlace.y = minY;
                    needScale = true;
                }
                else if (uiPlace.y > maxY)
                {
                    uiPlace.y = maxY;
                    needScale = true;
                }

                float scale;
                if (needScale)
                {
                    // Clamped bars get a fixed on-screen size by dividing out the parent's scale.
                    // On-screen bars shrink with distance: 45 / 30 = 1.5 at 30 units from the
                    // camera.
                    scale = defaultScale / transform.parent.lossyScale.x;
                }
                else
                {
                    scale = 45 / (targetPos - Camera.main.transform.position).magnitude;
                }


                transform.position = uiPlace;
                transform.localScale = new Vector3(scale, scale);

                if (_needValidate)
                {
                    tf.text = BigNumberFormat.format(_fightPower);
                    _needValidate = false;
                }


            }
        }
    }
}
