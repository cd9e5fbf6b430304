/*
 * Paired tunnel that swallows an active vehicle on entry and sends it to the other tunnel with the
 * same tunnelID, found through TunnelSystem. With a partner, the vehicle starts moving after 0.3
 * seconds, tweens there over 0.9 seconds, and the partner's eject places it at carPosition and
 * restores touch input. Without a partner, reject pushes the vehicle back out after 0.5 seconds.
 * Touch input is off during the transfer, and enable blocks re-entry until reset runs.
 */
using System;
using UnityEngine;

public class Tunnel : MonoBehaviour {
    public int tunnelID;
    public Transform parentTransform;
    public SpriteRenderer colorShape;
    public string defaultLayerName;
    public string frontLayerName;
    public ParticleSystem particleIn;
    private WheelVehicle currentVehicle;
    private Tunnel targetTunnel;
    public bool init;
    public string direction;
    public Transform carPosition;
    private bool enable = true;
    private void Start() {
        init = true;
    }

    public void setTunnelID(int id) {
        tunnelID = id;
        colorShape.color = TunnelSystem.getColorTheme(tunnelID);
        TunnelSystem.setItemButtons();
    }

    private void absorb() {
        targetTunnel = TunnelSystem.searchCounterpart(this);
        direction = currentVehicle.direction;
        currentVehicle.absorbToTunnel();
        TouchManager.touchEnable = false;
        particleIn.Play();
        SoundFX.playSound("tunnelAbsorb");
        float delay = 1f;
        if (targetTunnel) {
            // The partner needs the entry direction because its eject passes it on to the vehicle.
            targetTunnel.direction = currentVehicle.direction;
            LeanTween.cancel(currentVehicle.gameObject);
            Vector3 to = new Vector3(targetTunnel.transform.position.x, targetTunnel.transform.position.y, currentVehicle.transform.position.z);
            LeanTween.move(currentVehicle.gameObject, to, 0.9f).setEase(LeanTweenType.easeOutCirc).setOnComplete(targetTunnel.eject)
                .setDelay(0.3f);
            // The 0.3 second delay plus 0.9 seconds of travel is 1.2 seconds, so a reset at 1.3
            // seconds comes after the move.
            delay = 1.3f;
        } else {
            InvokeRepeating("reject", 0.5f, 0f);
        }
        InvokeRepeating("reset", delay, 0f);
        currentVehicle.addStunt("tunnel", base.gameObject);
    }

    private void reject() {
        currentVehicle.rejectFromTunnel(direction);
        SoundFX.playSound("tunnelEject");
        particleIn.Play();
    }

    private void eject() {
        // Cleared so the arriving vehicle does not trigger this tunnel's own absorb; reset reopens
        // it 0.8 seconds later.
        enable = false;
        currentVehicle = Main.touchManager.activeVehicle;
        // Subtracting the bottom offset puts the vehicle's bottom at the carPosition height.
        Vector3 exitPosition = new Vector3(carPosition.position.x, carPosition.position.y - currentVehicle.bottom.localPosition.y, currentVehicle.transform.position.z);
        currentVehicle.ejectFromTunnel(exitPosition, direction);
        TouchManager.touchEnable = true;
        SoundFX.playSound("tunnelEject");
        particleIn.Play();
        InvokeRepeating("reset", 0.8f, 0f);
    }

    private void reset() {
        // Without a partner, touch input is restored here; otherwise the partner's eject restores
        // it.
        if (!targetTunnel) {
            TouchManager.touchEnable = true;
        }
        enable = true;
    }

    private void OnTriggerEnter2D(UnityEngine.Collider2D coll) {
        if (!TouchManager.toolEnable && !TouchManager.touchVehicle) {
            WheelVehicle vehicle = coll.transform.GetComponent<WheelVehicle>();
            if (enable && vehicle && vehicle.active) {
                enable = false;
                currentVehicle = vehicle;
                absorb();
            }
        }
    }
}
