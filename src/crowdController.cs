/*
 * Sets the static collectedAll flag once every person in activeCrowd reports pickedUp.
 */
using UnityEngine;

public class crowdController : ALRORIOSingleton<crowdController>
{

	public GameObject[] activeCrowd;
	public static bool collectedAll;
	int activeCrowdNumber;
	// Use this for initialization
	void Start ()
	{
		activeCrowdNumber = 0;
		collectedAll = false;
	}
	
	
	public void checkAllPickups()
	{		
		activeCrowdNumber = 0;
		foreach (GameObject activePerson in activeCrowd) 
		{
			if(activePerson.GetComponent<person>().pickedUp)
			{
				activeCrowdNumber++;
				
				if(activeCrowdNumber == activeCrowd.Length)
				{
					collectedAll = true;					
				}
			}
			else
			{
				// Resetting here means the count reaches activeCrowd.Length only if every entry is
				// picked up.
				activeCrowdNumber = 0;
			}
		}
	}

}
