/*
 * Moves a body that sits until it enters a Mouth trigger; timeClosed seconds later it is pushed up
 * at 4 units per second each frame. Reaching UpperMouth zeroes its velocity and gravity, and
 * timeOpen seconds later CloseBlock clears both flags and sets gravity to 2 so it falls. A Car
 * touching it from more than 16.5 below makes GameControl receive DestroyFromBomb.
 */
using UnityEngine;

public class NutCracker_CS : MonoBehaviour {
    
    [SerializeField] private float timeOpen = 8f;
    [SerializeField] private float timeClosed = 3f;

    private Rigidbody2D myRigidbody;
    private bool open;
    private bool isTop;



	// Use this for initialization
	void Start () {
        myRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        open=false;
        
		
	}
	
	// Update is called once per frame
	void Update () {

        if (open)
        {
            myRigidbody.velocity = new Vector3 (0,4,0);
            
        }
        // This runs after the open branch, so while both flags are set the zero velocity here
        // overrides the upward push each frame.
        if (isTop)
        {
            myRigidbody.velocity = new Vector2(0, 0);
            myRigidbody.gravityScale = 0;

        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Mouth")
            Invoke("OpenMouth", timeClosed);

        if (other.tag == "UpperMouth")
        {
            Invoke("Freeze", 0.1f);
            Invoke("CloseBlock", timeOpen);
            isTop = true;
        }
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Car" && collision.transform.position.y < transform.position.y - 16.5f)
        {
            GameObject Manager = GameObject.Find("GameControl");

            if (null != Manager)
            {
                Manager.SendMessage("DestroyFromBomb");
            }
        }
    }

    void OpenMouth()
    {
        open = true;
        
    }

    void CloseBlock()
    {
        open = false;
        isTop = false;
        myRigidbody.gravityScale = 2;
    }

    void Freeze()
    {
        myRigidbody.velocity = new Vector3(0, 0, 0);
    }
 
}
