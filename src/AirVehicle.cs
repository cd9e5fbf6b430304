/*
 * Moves the vehicle left and right, turning it around once it is 5 units past the camera
 * controller's left or right border. It starts or stops its sound on request. Start makes it face
 * its initial direction. move advances it by speed times frame time, so outside code has to call
 * it every frame.
 */
using PLAYTOOLS;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

public class AirVehicle : MonoBehaviour
{
    public AudioSource sound;
    public enum Direction { left, right}
    public Direction direction;
    public float speed = 1f;

    public Transform leftBorder, rightBorder;

    void Start() 
    {
        if (direction == Direction.right) {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else{
            // A negative x scale mirrors the sprite so it faces left.
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    public void setActive() {
        sound.Play();
    }
    public void setInactive() {
        sound.Stop();
    }
    public void move() {
        if (direction == Direction.right) {
            // The turn happens only once the vehicle is off screen. With the right border at x =
            // 10, it moves while x < 15 and flips on the first frame at 15 or beyond.
            if (transform.position.x < Main.cameraController.rightBorder.transform.position.x + 5) {
                Vector3 pos = transform.position;
                pos.x += speed * Time.deltaTime;
                transform.position = pos;
            }
            else{
                direction = Direction.left;
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
        else if (direction == Direction.left) {
            if (transform.position.x > Main.cameraController.leftBorder.transform.position.x - 5) {
                Vector3 pos = transform.position;
                pos.x -= speed * Time.deltaTime;
                transform.position = pos;
            }
            else{
                direction = Direction.right;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
}
