using UnityEngine;

namespace Belderix.AI
{
    /// <summary>
    /// A place an enemy can take cover at. inCover is true while an enemy has taken it, so no
    /// other enemy picks it.
    /// </summary>
    public class CoverPoint : MonoBehaviour
    {
        public bool inCover = false;
    }
}
