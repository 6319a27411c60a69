/*
 * Drives a troop model shown inside FairyGUI: at start every child animator loops idle tinted
 * blue, and PlayEffect adds timed effects to it.
 */
using FairyGUI;
using UnityEngine;

namespace Bomb.Scripts.controllers {
    public class UI3DTroopController : MonoBehaviour
    {
        public GoWrapper wrapper;
        // Start is called before the first frame update
        void Start()
        {
            var mbAnimators = GetComponentsInChildren<MBAnimator>();
            foreach (var mbAnimator in mbAnimators)
            {
                mbAnimator.PlayAnim(TroopActDefines.Idle,true,0);
                mbAnimator.ChangeColor(Color.blue);
            }
        }
        
        public void PlayEffect(GameObject effPrefab,float autoRemoveInSec)
        {
            // Parented without keeping world position, then set to the local origin so the effect
            // sits on the model.
            var newEffect = Instantiate(effPrefab, transform,false);
            newEffect.transform.localPosition = new Vector3(0,0,0);
            Destroy(newEffect,autoRemoveInSec);
            // Refreshes the wrapper's renderer list so the newly added effect is drawn by the UI.
            wrapper.CacheRenderers();
        }
    }
}
