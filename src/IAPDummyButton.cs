using UnityEngine;

public class IAPDummyButton : ButtonBase {

	// Use this for initialization
	void Start () {

		// Assigning a callback keeps a release from invoking a null delegate.
		callback = unlock;
	}
	
	public void unlock ()
	{
	}
}
