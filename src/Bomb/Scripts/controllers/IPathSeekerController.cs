/*
 * Contract to set or clear a destination and to read current position and rotation.
 */
using UnityEngine;

namespace Bomb.Scripts.controllers {
    public interface IPathSeekerController
    {
        void ClearDestPos();

        void SetDestPos(Vector3 pos);

        Vector3 GetCurPos();

        Quaternion GetCurRot();
    }
}
