/*
 * Serializable pair linking a particle effect's transform to its UI button.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FXQ_ParticleType
{
	public Transform m_Particles;
	public Button  m_Buttons;
}
