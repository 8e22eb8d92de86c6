/*
 * Reparents and activates the explosion, so destroying this object leaves it running.
 */
using UnityEngine;

public class NYC_Trash_CS : SlipperyStuff_CS 
{

	override protected void DoStuff()
	{
		explosion.transform.SetParent(transform.parent);
		explosion.SetActive(true);
		Destroy(gameObject);
	}

}
