/*
 * Drives a vehicle's engine audio as a small state machine. Awake wraps six AudioSources (four
 * assigned in the inspector, two found by name) in SoundClip components, and setState moves
 * between start, idle, drive, decelerate, dive, balloon, flying and jump sounds. Only the vehicle
 * that TouchManager reports as active makes sound, and a state request for any other vehicle
 * silences it. Transitions are guarded by the current state; for example, idle is ignored while
 * diving and drive is ignored while in a balloon. Delayed steps use Invoke("startIdle") and
 * LeanTween calls on the accelerate object, and most transitions cancel these before starting new
 * sounds. updateSettings changes the jump-down sound in small steps, so it only ramps when it is
 * called repeatedly.
 */
using UnityEngine;

public class VehicleSoundEngine : MonoBehaviour {

	public enum State{
		silence,
		start,
		idle,
		drive,
		deccelerate,
		ballon,
		dive,
		stopDive,
        breaking,
        flying,
        jump
	}

	public enum FXState
	{
		looping
	}

	public WheelVehicle wheelVehicle;
	[HideInInspector]
	public SoundClip startClip;
	[HideInInspector]
	public SoundClip idleClip;
	[HideInInspector]
	public SoundClip accelerateClip;
	[HideInInspector]
	public SoundClip driveClip;
	[HideInInspector]
	public SoundClip jumpDownClip;
	[HideInInspector]
	public SoundClip jumpUpClip;

	public bool enableDeccelerate = true;
	public bool enableAccelerate = true;
	public float maxPitch = 2f;
	public float startDelay = 1f;
	public float accelerateDelay = 1f;

	/// <summary>
	/// A value of -1 means no pitch is recorded. setJump keeps the highest drive pitch seen, and a
	/// decelerate request resets it.
	/// </summary>
	float lastDrivePitch = -1f;
    /// <summary>
    /// The inspector volume of carJumpDown, captured in Awake. It is the ceiling for the fade-in in
    /// updateSettings, because playCarJumpUp sets the live volume to zero.
    /// </summary>
    float carJumpDownVolume;

	public AudioSource start;
	public AudioSource idle;
	public AudioSource accelerate;
	public AudioSource drive; 
	AudioSource carJumpDown; 
	AudioSource carJumpUp;
	
	GameObject tweenTrigger;

	public State fxState;
	public State state;

	void Awake () {
		// Child object used as a LeanTween target; cancelTweenTrigger cancels tweens on it without
		// touching tweens on other objects.
		tweenTrigger = new GameObject();
		tweenTrigger.transform.SetParent(transform);
		// The jump sounds are looked up globally by name, so the scene must contain objects named
		// carJumpUp and carJumpDown that have AudioSources, or Awake throws.
		carJumpUp = GameObject.Find("carJumpUp").GetComponent<AudioSource>();
		carJumpDown = GameObject.Find("carJumpDown").GetComponent<AudioSource>();
        carJumpDownVolume = carJumpDown.volume;
		startClip = start.gameObject.AddComponent<SoundClip>();
		startClip.init (this, start, maxPitch);
		startClip.state = SoundClip.State.start;
		idleClip = idle.gameObject.AddComponent<SoundClip>();
		idleClip.init (this, idle, maxPitch );
		idleClip.state = SoundClip.State.idle;

		accelerateClip = accelerate.gameObject.AddComponent<SoundClip>();
		accelerateClip.init (this, accelerate, maxPitch );
		accelerateClip.state = SoundClip.State.accelerate;

		driveClip = drive.gameObject.AddComponent<SoundClip>();
		driveClip.init (this, drive, maxPitch );
		driveClip.state = SoundClip.State.drive;

		jumpDownClip = carJumpDown.gameObject.AddComponent<SoundClip>();
		jumpDownClip.init (this, carJumpDown, maxPitch );
		jumpDownClip.state = SoundClip.State.jumpDown;

		jumpUpClip = carJumpUp.gameObject.AddComponent<SoundClip>();
		jumpUpClip.init (this, carJumpUp, maxPitch );
		jumpUpClip.state = SoundClip.State.jumpUp;
	}

	/// <summary>
	/// Start runs after this object's Awake has created all six clips, so stopAllSounds can reach
	/// each of them.
	/// </summary>
	void Start(){
		stopAllSounds ();
	}

	public void setFXState( FXState newState ){
		switch( newState){
		case FXState.looping:
			SoundFX.playSound("wand");
			break;
		}
	}

	public void setState( State newState ){

		// Only the active vehicle plays sound. A request for any other vehicle stops all of its
		// sounds, whatever newState is.
		if (wheelVehicle == Main.touchManager.activeVehicle) {
			switch (newState) {
			case State.start:
				setStartState ();
				state = newState;
				break;
            case State.idle:
                // Idle requests are ignored while diving. stopDive sets state to stopDive first,
                // so its own idle request gets through.
                if(state != State.dive)
                {
                    setIdleState();
                    state = newState;
                }
                break;
			case State.drive:
				if (state != State.drive) {

					// In balloon state, a drive request changes neither the state nor the sound;
					// it only prints a debug message.
					if(state != State.ballon){
                        setDriveState();
						state = newState;
					}
					else if ( state == State.ballon){
                        print("Play Bolloon Impuls");
					}
				}
				break;
			case State.deccelerate:
				// This is reset before the balloon check, so the next jump starts a fresh pitch
				// record even when the state stays balloon.
				lastDrivePitch = -1f;
				if (state != State.ballon) {
                    setDeccelerateState();
					state = newState;
				}
				break;
			case State.silence:
				setSilenceState();
				state = newState;
				break;
			case State.ballon:
				setBalloonState();
				state = newState;
				break;
			case State.dive:
				state = newState;
				setDiveState ();
				break;
			case State.stopDive:
				// State is set before stopDiveState runs, so its nested setState(idle) sees
				// stopDive rather than dive and switches to idle. The state ends as idle.
				state = newState;
				stopDiveState ();
				break;
			case State.breaking:
				if( state != State.ballon && wheelVehicle.fxState != VehicleBase.FXState.water && wheelVehicle.fxState != VehicleBase.FXState.balloon){
					SoundFX.playSound("breaking");
				}
				break;
            case State.flying:
                // The flying sound starts only on entering flying; the state is updated either
                // way.
                if (state != State.flying)
                {
                    setFlying();
                }
                state = newState;
                break;
			case State.jump:
				setJump ();
				state = newState;
				break;
			}
		}
		else{
			stopAllSounds ();
		}
		
	}

	void setStartState(){
		stopAllSounds ();

		// The start clip plays only from silence; otherwise this just stops every sound. After
		// startDelay seconds, startIdle moves the engine to idle.
		if (state == State.silence) {
			startClip.play ();
			cancelTweenTrigger ();
			Invoke ("startIdle", startDelay);
		}
	}

	void startIdle(){
		// Idle follows the start sound only while the UI is still in level mode.
		if (UI.state == UI.State.level) {
			setState (State.idle);
		}
	}

	void setIdleState(){
		// If idle is already playing it is left as is, so repeated idle requests don't restart the
		// loop.
		if (!idleClip.sound.isPlaying) {
			cancelTweenTrigger ();
			stopAllSounds ();
			idleClip.setToDefaultProps ();
			idleClip.play ();
		}
	}

	void setDriveState(){
		
		stopAllSounds ();
		CancelInvoke ("startIdle");
		accelerateClip.stopTween ();
		driveClip.stopTween ();
		idleClip.stopTween ();
		accelerateClip.setToDefaultProps ();
		driveClip.setToDefaultProps ();
		accelerateClip.play ();
		// After accelerateDelay seconds the accelerate sound cross-fades into the drive loop. The
		// call is tied to the accelerate object, so LeanTween.cancel on that object drops it.
		LeanTween.delayedCall(accelerate.gameObject, accelerateDelay, crossFadeToDriveSound);
	}

	void crossFadeToDriveSound(){
        // The cross-fade is skipped if the vehicle started flying during the delay.
        if (state != State.flying)
        {
            accelerateClip.fadeOut(0.5f);
            driveClip.fadeIn(0.5f);
        }
	}

	void setDeccelerateState(){
		// When decelerating on the ground, accelerate fades out and idle plays. While flying or
		// jumping, the drive loops fade toward idle instead.
		if (state != State.flying && state != State.jump ) {
			accelerateClip.stopTween ();
			driveClip.stopTween ();
			cancelTweenTrigger ();
			accelerateClip.fadeOut (1f);
			idleClip.play ();
		} else {
			fadeOutDriveLoops ();
		}
	}

	public void restartIdle(){
		if (!idleClip.sound.isPlaying) {
			idleClip.fadeIn (2f);
		}
	}

    void setFlying()
    {
        LeanTween.cancel(accelerate.gameObject);
        cancelTweenTrigger();
		if (wheelVehicle.state == VehicleBase.State.stopDrive && wheelVehicle.fxState != VehicleBase.FXState.balloon) {
			fadeOutDriveLoops ();
		} 

		// Volume is |velocity.x| / 100, curved by a power of 1.2 when below 1. For example, a
		// speed of 50 gives 0.5^1.2 ≈ 0.435, and a speed of 100 or more gives full volume.
		float volume = Mathf.Abs (wheelVehicle.body.velocity.x) / 100;

		if (volume < 1)
		{
			volume = Mathf.Pow (volume, 1.2f);

		} else
		{
			volume = 1f;
		}
		jumpUpClip.sound.volume = volume;
        jumpUpClip.play ();
    }

	public void fadeOutDriveLoops(){
		LeanTween.cancel (accelerate.gameObject);
		cancelTweenTrigger ();
		if (!idleClip.sound.isPlaying) {
			idleClip.fadeIn (1.5f);
		}
		driveClip.fadeOut (1.5f);
		accelerateClip.fadeOut (1.5f);
	}

	public void playCarJumpUp(){
		// Starts the jump-down sound silent at pitch 1, and only when the vehicle is off the
		// ground; updateSettings then raises its volume and lowers its pitch.
		if (wheelVehicle.element != VehicleBase.Element.ground) {
			carJumpDown.volume = 0;
			carJumpDown.pitch = 1;
			jumpDownClip.play ();
		}
	}

	public void ejectCurve(){
		jumpUpClip.sound.volume = jumpUpClip.defaultVolume;
		jumpUpClip.play ();
	}

	void setJump(){
		LeanTween.cancel (accelerate.gameObject);
		LeanTween.cancel (tweenTrigger);
		accelerateClip.stop ();
		idleClip.stop ();
		if (!driveClip.sound.isPlaying) {
			driveClip.play ();
		}
		// Keeps the highest drive pitch seen since the last decelerate and targets 0.2 above it;
		// for example, a recorded 1.3 gives 1.5.
		if (lastDrivePitch < 0 || driveClip.sound.pitch > lastDrivePitch) {
			lastDrivePitch = driveClip.sound.pitch;
		}
		driveClip.sound.volume = driveClip.defaultVolume;
		driveClip.pitchSound (lastDrivePitch + 0.2f);
	}

	public void stopJumpSounds(){
		jumpDownClip.stop ();
		jumpUpClip.stop ();
	}

	public void stopDriveSounds(){
		accelerateClip.stop ();
		driveClip.stop ();
	}

	void setDiveState(){
		cancelTweenTrigger ();
		stopAllSounds ();
		idleClip.setToDefaultProps ();
		accelerateClip.setToDefaultProps ();
		driveClip.setToDefaultProps ();
		SoundFX.playSound ("waterSplash");
		SoundFX.playSound ("dive");
	}

	void stopDiveState(){
		setSilenceState ();
		setState (State.idle);
		SoundFX.playSound ("waterSplash");
		SoundFX.stopSound ("dive");
	}

	void setSilenceState(){
		stopAllSounds ();
		CancelInvoke ("startIdle");
		accelerateClip.stopTween ();
		driveClip.stopTween ();
		idleClip.stopTween ();
		LeanTween.cancel (accelerate.gameObject);
	}

	void setBalloonState(){
		stopAllSounds ();
		cancelTweenTrigger ();
		accelerateClip.stopTween ();
		driveClip.stopTween ();
	}

	public void cancelTweenTrigger(){
		LeanTween.cancel(tweenTrigger);
	}

	public void stopAllSounds(){
		cancelTweenTrigger ();
		idleClip.stop();
		accelerateClip.stop();
		driveClip.stop();
		jumpUpClip.stop();
		jumpDownClip.stop();
		startClip.stop();
		SoundFX.stopSound ("dive");
	}

	public void setWallHit(){
		SoundFX.playSingleSound ("wall", false);
	}

    public void updateSettings()
    {
		if (state == State.deccelerate) {
			driveClip.pitchDownToIdle ();
		}
        if(carJumpDown.isPlaying)
        {
            // While the vehicle falls, pitch drops 0.005 per call but stays above 0.2; starting
            // from 1, it takes about 160 calls to near that floor.
            if (wheelVehicle.verticalDirection == VehicleBase.VerticalDirection.down && carJumpDown.isPlaying && (carJumpDown.pitch - 0.005f > 0.2f))
            {
                carJumpDown.pitch -= 0.005f;
            }
            if (carJumpDown.isPlaying){

                // Volume climbs 0.01 per call and is set to exactly carJumpDownVolume on the last
                // step, so it never goes past it.
                if (carJumpDown.volume + 0.01f < carJumpDownVolume)
                {
                    carJumpDown.volume += 0.01f;
                } else
                {
                    carJumpDown.volume = carJumpDownVolume;
                }
            }
        }
    }
}
