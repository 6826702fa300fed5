/*
 * Spins the object at rotationSpeed degrees per second on each axis. ForcedRotation applies a
 * given time at once; for example, (0,90,0) with a time of 2 turns it 180 degrees.
 */
using UnityEngine;

namespace ParticleFX01
{
    public class Rotating : MonoBehaviour
    {
        public Vector3 rotationSpeed = Vector3.zero;
        public Space relativeTo = Space.Self;

        void Update () 
        {
            transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
        }

        public void ForcedRotation(float time)
        {
            transform.Rotate(rotationSpeed * time, relativeTo);
        }
    }
}
