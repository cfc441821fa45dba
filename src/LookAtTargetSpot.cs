/*
 * Every half second this object turns toward a Passenger-tagged object until
 * crowdController.collectedAll is true. After that it turns toward the object named TargetSpot[S],
 * but only while that object is more than 15 units away.
 */
using UnityEngine;
using System.Collections;

public class LookAtTargetSpot : MonoBehaviour {

	public GameObject _targetSpot;
	public GameObject _crowdSpot;
	float distance;

	void Start () {
	
		StartCoroutine(checkForTarget());
	}

	public void GetTargetSpot () {

		_targetSpot = GameObject.Find("TargetSpot[S]");

		
	}

	public void GetCrowdSpot () {
		
		_crowdSpot = GameObject.FindGameObjectWithTag("Passenger");
		
	}


	IEnumerator checkForTarget() {

		Debug.Log("I am checking for a target");
		yield return new WaitForSeconds(0.5f);
		if ( crowdController.collectedAll ) {

			// Each pass starts the next one before it finishes, so polling keeps going on both
			// branches for the life of the object.
			StartCoroutine(checkForTarget());
			GetTargetSpot();
			if ( _targetSpot == null )
				 Debug.Log("Could not find target");
			else {
				distance = Vector3.Distance(transform.position, _targetSpot.transform.position);
				if (distance > 15f)				
					transform.LookAt(_targetSpot.transform.position);
			}

		}

		else {

			// A missing passenger is only looked up on this pass and faced on a later one.
			if ( _crowdSpot == null )
				GetCrowdSpot();

			else 
				transform.LookAt(_crowdSpot.transform.position);

			StartCoroutine(checkForTarget());

		}	
	}


}
