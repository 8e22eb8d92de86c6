using UnityEngine;
using UnityEngine.U2D;

public class BlockDistanceEnable_CS : MonoBehaviour
{
    private Transform car;
    private float activationDist = 150; //the distance that the track must be at
    private float deactivationDist = 170; //the distance that the track must be at to be deactivated
    /// <summary>
    /// Starting at 29 makes the first Update a multiple of 30, so the first check is immediate;
    /// after that it runs every 30th frame.
    /// </summary>
    private long c = 29;
    public bool getTracks;
    public SpriteShapeController[] tracks;
    private bool already;
    private SpriteShapeController endShape;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at 0 means that if all tracks sit at negative X, endShape stays null.
        float highestX = 0;
        for(int i = 0; i < tracks.Length; i++){
            if(tracks[i]!=null){
                if(tracks[i].transform.position.x > highestX){
                    highestX = tracks[i].transform.position.x;
                    endShape = tracks[i];
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        c += 1;
        if (c % 30 != 0) { return; }
        
        // Nothing toggles without a car or after the game ends.
        if(G.GameControl.Car != null && !G.GameControl.IsGameEnded)
        {
               
            for(int i = 0; i < tracks.Length; i++)
            {
                if(tracks[i] != null)
                {
                    float carX = G.GameControl.Car.transform.position.x;
                    // Each track is treated as spanning 300 units from its position. Example,
                    // track at x=1000: active while the car is between 850 and 1450.
                    if (carX > tracks[i].transform.position.x - activationDist && carX < (tracks[i].transform.position.x + 300 + activationDist))
                    {
                        //queue to activat eif needed

                        if(tracks[i].gameObject.activeSelf == false)
                        {
                            tracks[i].gameObject.SetActive(true);
                        }
                    }

                    else if(carX < (tracks[i].transform.position.x - deactivationDist) || carX > (tracks[i].transform.position.x + 300 + deactivationDist))
                    {
                        //Deactivate if needed
                        if(tracks[i].gameObject.activeSelf == true)
                        {
                            // Off only beyond 170 (before 830 or after 1470), so within the 150 to
                            // 170 band a track keeps its state and doesn't flicker.
                            tracks[i].gameObject.SetActive(false);
                        }
                    }
                }
                
            }
        }
        
    }
}
