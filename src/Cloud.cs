/*
 * When a vehicle enters, plays the bottom burst if the vehicle is at or below the cloud's height,
 * or the top burst otherwise. The burst is moved to the vehicle, the vehicle is put into cloud
 * state and a sound plays.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {


    public ParticleSystem hitTop;
    public ParticleSystem hitBottom;

    void OnTriggerEnter2D(Collider2D coll) {
        WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
        if (vehicle)
        {
            Transform burst = null;
            if (vehicle.transform.position.y <= transform.position.y) {
                hitBottom.Play();
                burst = hitBottom.transform;
            } else {
                hitTop.Play();
                burst = hitTop.transform;
            }
            burst.position = vehicle.transform.position;
            vehicle.setCloudState();
            SoundFX.playSound("cloud");
        }
    }
}
