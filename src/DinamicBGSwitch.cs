/*
 * At start, reads the saved Track_Selected value and re-themes the background. Tracks 8 and 9 get
 * the space sprite, hide the leaves and show the meteors. Tracks 10 and 11 get the Christmas
 * sprite, enable the Animator, show the snow and hide the leaves. Any other value leaves the scene
 * as authored.
 */
using UnityEngine;
using DG.Tweening;

public class DinamicBGSwitch : MonoBehaviour {

    public Sprite spriteChristmas;
    public Sprite spriteSpace;
    public ParticleSystem snow;
    public ParticleSystem[] leaves;
    public ParticleSystem[] meteors;

    // Use this for initialization
    void Start()
    {
		if(DataInterface_CS.GetInt("Track_Selected") == 8 || DataInterface_CS.GetInt("Track_Selected") == 9)
        {
            GetComponent<SpriteRenderer>().sprite = spriteSpace;
            // The null check guards only the foreach; each listed system's whole GameObject is
            // switched, not just its emission.
            if(leaves != null)
            foreach(ParticleSystem p in leaves)
            {
                    p.gameObject.SetActive(false);
            }
            if (meteors != null)
                foreach (ParticleSystem p in meteors)
                {
                    p.gameObject.SetActive(true);
                }
        }
        if (DataInterface_CS.GetInt("Track_Selected") == 10 || DataInterface_CS.GetInt("Track_Selected") == 11)
        {
            GetComponent<SpriteRenderer>().sprite = spriteChristmas;
            GetComponent<Animator>().enabled = true;
            snow.gameObject.SetActive(true);
            if (leaves != null)
                foreach (ParticleSystem p in leaves)
                {
                    p.gameObject.SetActive(false);
                }
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
