/*
 * Component that only exposes a public target Transform set in the inspector.
 */
using UnityEngine;

namespace SkyDiver
{
    public class GroundTarget : MonoBehaviour
    {
        public Transform target;

    }
}
