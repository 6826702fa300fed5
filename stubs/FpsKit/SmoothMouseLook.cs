// Stand-in for the FPS kit's mouse look: marks the object that turns the player's view.
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
}
