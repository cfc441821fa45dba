/*
 * Times how long the Player stays in this trigger, and once pickUpTime is passed marks the person
 * picked up, hides it and rechecks the crowd.
 */
using UnityEngine;

public class person : MonoBehaviour {

	public bool canCountTime, pickedUp;
	public float timer, pickUpTime;
	public UILabel timerLbl;
	int roundedTimer;

	public LookAtTargetSpot lookAtTargetSpot;

	void Awake()
	{
		lookAtTargetSpot = GameObject.Find("Arrow").GetComponent<LookAtTargetSpot>();
	}


	void Start () 
	{
		pickedUp = false;

	}
	
	void OnTriggerStay(Collider collision)
	{
		if(canCountTime)
		{
			if (collision.collider.tag == "Player")
			{
				timer += Time.deltaTime;

				// The label shows whole seconds, e.g. a timer of 2.6 displays 3.
				roundedTimer = Mathf.RoundToInt(timer);
				
				timerLbl.text = roundedTimer.ToString();

				if(timer > pickUpTime)
				{
					timerLbl.text =  string.Empty;
					pickedUp = true;
					canCountTime = false;
					timer = 0;
					gameObject.SetActive(false);
					// Clears the arrow's target spot.
					lookAtTargetSpot._crowdSpot = null;
					crowdController.I.checkAllPickups();
				}

			}
		}
		
	}

}
