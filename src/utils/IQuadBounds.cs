using UnityEngine;

namespace utils
{
    /// <summary>
    /// Something with a rectangle on the x-z plane, for the quad tree.
    /// </summary>
    public interface IQuadBounds
    {
        Rect GetQuadBounds();
    }
}
