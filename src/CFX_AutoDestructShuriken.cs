/*
 * Removes a finished particle effect. Each time the object is enabled, a coroutine checks every
 * half second whether the ParticleSystem or any child system is still alive. Once none is, it
 * deactivates or destroys the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;
    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true) 
        {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true)) 
            {
                if(OnlyDeactivate) 
                {
                    this.gameObject.SetActive(false);
                } 
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}
