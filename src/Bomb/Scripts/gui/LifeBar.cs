/*
 * Keeps a screen-space health bar over a troop. Each frame it projects a point above the bound
 * troop to the screen, scales the bar by camera distance and sizes the green fill by health over
 * maxHealth. BindTroop must be called for the bar to follow a unit; health and maxHealth are
 * public fields written from outside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bomb.Scripts.gui
{
    public class LifeBar : MonoBehaviour
    {
        private static readonly Color playerColor = new Color(0, 1f, 0.6745098f);
        private static readonly Color enemyColor = new Color(0.6745098f, 1f, 0);

        public Text tf;
        
        public float health = 1f;
        public float maxHealth = 1f;

        private TroopController _troopController;

        public void BindTroop(TroopController troopController)
        {
            _troopController = troopController;
            ChangeColor(ConfigService.getInstance().GetFactionColor(_troopController.meFaction));

            // Places the bar at once so it is not drawn at an old position until the next Update.
            SyncTransform();
        }

        public void ChangeColor(Color tintColor)
        {
        }

        void Start()
        {
            if (Red)
            {
                Red.pixelsPerUnitMultiplier = maxHealth;
            }
            
            Destroy(tf);
        }
    
    
        // Update is called once per frame
        void Update()
        {
            SyncTransform();
        }

        private void SyncTransform()
        {
            if (_troopController)
            {
                Vector3 pos = _troopController.transform.position;
                // Lifts the anchor by the troop's height times its current scale, to the top of
                // the model.
                pos.y += _troopController.height * _troopController.CalcSelfScale();
                Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
                // A negative z means the point is behind the camera; the bar is parked below the
                // screen at y -10 instead of being drawn in a mirrored spot.
                if (screenPos.z < 0)
                {
                    transform.position = new Vector3(0, -10, 0);
                    transform.localScale = Vector3.one;
                    return;
                }
                else
                {
                    // Shrinks with distance: at 30 units the scale is 60 / 30 = 2, and at 120 it
                    // is 0.5.
                    float scale = 60 / (pos - Camera.main.transform.position).magnitude;
                    transform.position = screenPos;
                    transform.localScale = new Vector3(scale, scale);
                }
            }
            // Runs even when no troop is bound; health 30 of maxHealth 120 gives an x scale of
            // 0.25.
            if(Green != null){
                Green.localScale = new Vector3(health / maxHealth, 1, 1);
            }
        }
    
    
    
    
    
    
    
    
        public RectTransform Green;
        public Image Red;
    }
}
