/*
 * While enabled, waits a random time from timeBetweenMeteors. Then, unless the game has ended, it
 * drops a meteor 57 units above the spawner at a random x between the two offsets and calls Init
 * to launch it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteorSpawner_CS : MonoBehaviour
{
    [SerializeField] private GameObject meteor;
    [Tooltip("The offset from the left side of the spawner")]
    [SerializeField] private float minExtraOffset = 24;
    [Tooltip("The offset from the right side of the spawner")]
    [SerializeField] private float maxExtraOffset = 8;

    [Tooltip("The min and max time between 2 meteors. standard values would be 6-12")]
    [SerializeField] private Vector2 timeBetweenMeteors;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        // Stopping first keeps a re-enable from running two spawn loops at once.
        StopCoroutine("MeteorsCoroutine");
        StartCoroutine("MeteorsCoroutine");
    }

    IEnumerator MeteorsCoroutine() {
        while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(timeBetweenMeteors.x, timeBetweenMeteors.y));
            if (!G.GameControl.IsGameEnded)
            {
                // With the default offsets, the spawn x lies between 8 and 24 units right of the
                // spawner.
                Vector2 pos = new Vector2(UnityEngine.Random.Range(transform.position.x + minExtraOffset, transform.position.x + maxExtraOffset), transform.position.y + 57f);

                GameObject spawnedMeteor = Instantiate(meteor, transform.parent);
                spawnedMeteor.transform.position = pos;
                spawnedMeteor.SetActive(true);
                spawnedMeteor.GetComponent<Meteor_CS>().Init();
            }
        }
    }
}
