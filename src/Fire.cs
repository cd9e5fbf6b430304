/*
 * Controls one fire target in a mission. activate shows its image, sets the flame and smoke
 * particles to loop, plays the burning sound and enables the collider; deactivate hides and
 * silences all of it. The first particle that hits the fire stops the flame and its sound and lets
 * the smoke run out. It then shows the smokeOut effect and reports to its MissionItem.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{

    public Collider2D coll;
    public MissionItem missionItem;
    public ParticleSystem flame;
    public ParticleSystem smoke;
    public ParticleSystem smokeOut;
    public GameObject image;
    public AudioSource sound;

    private bool cleared;

    private int fireMaxParticle;
    private int smokeMaxParticle;


    void Start()
    {
        fireMaxParticle = flame.maxParticles;
        smokeMaxParticle = smoke.maxParticles;

        // The collider stays off until activate is called, so an inactive fire cannot be hit by
        // particles.
        coll.enabled = false;

        deactivate();

    }

    public void activate()
    {

        // Resetting the flag lets a fire that was put out in an earlier run be put out again.
        cleared = false;

        coll.enabled = true;
        image.SetActive(true);

        flame.loop = true;
        smoke.loop = true;

        flame.gameObject.SetActive(true);
        smoke.gameObject.SetActive(true);

        smokeOut.gameObject.SetActive(false);

        sound.enabled = true;
        sound.Play();

        coll.enabled = true;

    }

    public void deactivate()
    {

        flame.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);
        smokeOut.gameObject.SetActive(false);

        image.gameObject.SetActive(false);

        sound.enabled = false;

        coll.enabled = false;

    }


    void OnParticleCollision(GameObject other)
    {

        // Turning the collider off stops further hits from reaching this fire after the first one.
        coll.enabled = false;

        if (!cleared)
        {

            cleared = true;

            flame.loop = false;
            flame.Stop();

            smoke.loop = false;


            smokeOut.gameObject.SetActive(true);

            //FIRE SOUND
            sound.Stop();
            sound.enabled = false;

            SoundFX.playSound("firestation_cleanup");
            SoundFX.stopSound("firestation_burning");

        }


        // This runs on every collision, not only the first; MissionItem.countItem checks its own
        // isActive flag, so one activation is counted once.
        missionItem.countItem();

    }

}
