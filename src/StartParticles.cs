/*
 * Plays the attached particle system and destroys its GameObject 1.2 seconds later.
 */
using UnityEngine;

public class StartParticles : MonoBehaviour
{
    public void init()
    {
        transform.GetComponent<ParticleSystem>().Play();
        LeanTween.delayedCall(gameObject, 1.2f, deleteItem);
    }

    void deleteItem()
    {
        Destroy(this.gameObject);
    }
}
