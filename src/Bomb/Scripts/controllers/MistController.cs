/*
 * Every frame, places four mist pieces around the play area, one per compass side, at a distance
 * driven by MistRange.
 */
using UnityEngine;

namespace Bomb.Scripts.controllers {
    public class MistController : MonoBehaviour
    {
        private Vector3 posN, posS, posW, posE;
        private void Start()
        {
            // These starting positions are overwritten by the first Update.
            posN = new Vector3(-100, 0, 200);
            posS = new Vector3(100, 0, -200);
            posW = new Vector3(-200, 0, -100);
            posE = new Vector3(200, 0, 100);
        }

        private void Update()
        {
            // With MistRange 100, the north piece sits at (-100, 0, 150) and the east piece at
            // (150, 0, 100); a larger MistRange pushes each piece outward along its side.
            posN.z = MistRange + 50;
            posN.x = MistRange -200 ;
            posS.z = -MistRange - 50;
            posS.x = 200 - MistRange;
            posW.x = -MistRange - 50 ;
            posW.z = MistRange-200;
            posE.x = MistRange + 50;
            posE.z = 200- MistRange;
            Mist1.localPosition = posN;
            Mist2.localPosition = posS;
            Mist3.localPosition = posW;
            Mist4.localPosition = posE;

        }

        public float MistRange;
        public Transform Mist1, Mist2, Mist3, Mist4;
    }
}
