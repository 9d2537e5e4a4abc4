/*
 * Polls the attached particle system every half second after enabling. Once the system and all its
 * children have finished, it deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))] 
public class CFX_AutoDestructShuriken : MonoBehaviour
{

    public bool OnlyDeactivate;

    void OnEnable()
    {

            StartCoroutine("CheckIfAlive");
       
    }

    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        while (ps != null)
        {

            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                // OnlyDeactivate keeps the object for reuse instead of destroying it.
                if (OnlyDeactivate)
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
