/*
 * Once an object named Car exists, builds a row of six random background tiles under a new child.
 * Each frame it scrolls the row against the car's horizontal movement by factorX and scales the
 * whole background by the car's x velocity. A tile that drifts past the trailing edge is
 * destroyed, and one new tile is added beyond the outermost tile on the other side. Updates stop
 * when G.GameControl reports the game has ended.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxingBackGround : MonoBehaviour {
    private float scaleVal = 1;
    public float factorX;
    public float factorY;
    public float factorScale;
    List<Transform> bgs = new List<Transform>();
    private Vector2 prevTargetPos;
    private Transform target;
    private int prevRandom = -1;
    public Transform[] sprites;
    private float spriteWidth;
    private GameObject car;
    private float minX, maxX;
    private Transform maxLeft, maxRight;
    private bool addRight, addLeft;
    private Rigidbody2D carBody;
    int spritesNum = 6;

    Transform parentObj;
    // Use this for initialization
    private void Start()
    {
        // A new child holds the tiles, so the row can scroll while this transform stays put.
        GameObject parentObject = new GameObject();
        parentObj = parentObject.transform;
        parentObj.SetParent(transform);
        parentObj.localPosition = Vector3.zero;

        // The templates are hidden; only the copies made in AddASprite are activated.
        foreach(Transform t in sprites)
        {
            t.gameObject.SetActive(false);
        }
        if (car == null)
        {
            car = GameObject.Find("Car");
        }
        if (car == null)
        {
            // Polls every 0.1 s until the car exists, and only then builds the row.
            Invoke("CheckCar", 0.1f);
        }
        else
        {
            SetAll();
        }
    }

    private void CheckCar()
    {
        car = GameObject.Find("Car");
        if (car == null)
        {
            Invoke("CheckCar", 0.1f);
        }
        else
        {
            SetAll();
        }
    }

    private void SetAll()
    {
        target = car.transform;
        prevTargetPos = target.position;
        // Tiles are spaced at 0.99999 of the sprite width, slightly less than the full width, so
        // neighbours overlap by a hair.
        spriteWidth = sprites[0].GetComponent<SpriteRenderer>().sprite.bounds.size.x * 0.99999f;
        carBody = car.GetComponent<Rigidbody2D>();

        for (int i = 0; i < spritesNum; i++)
        {
            // Worked example: with 6 tiles of width 10, i=0 gives (0-3)*10+5 = -25 and i=5 gives
            // 25, so the centres run -25, -15, ..., 25.
            float posX = ((i - (spritesNum * 0.5f)) * spriteWidth) + (spriteWidth * 0.5f);
            AddASprite(posX);
        }

        // store to max min
        maxLeft = bgs[0];
        maxRight = bgs[bgs.Count - 1];
        // In that example minX is -25 and maxX is 25, matching the first and last centres.
        minX = -(spritesNum * 0.5f) * spriteWidth + (spriteWidth * 0.5f);
        maxX = (spritesNum - 1 - (spritesNum * 0.5f)) * spriteWidth + (spriteWidth * 0.5f);

    }

    void AddASprite(float posX)
    {
        // GetRandomRange keeps the new tile from using the same template as the previous one.
        Transform t = Instantiate(sprites[GetRandomRange(sprites.Length)]);
        t.SetParent(parentObj);
        t.localPosition = new Vector2(posX, 0);
        t.localScale = Vector2.one;
        t.gameObject.SetActive(true);
        bgs.Add(t);
    }

    int GetRandomRange(int maxVal)
    {
        int val = Random.Range(0, maxVal);
        // With a single template, maxVal > 1 fails, so the loop never runs and the repeat is
        // allowed.
        while (val == prevRandom && maxVal > 1)
        {
            val = Random.Range(0, maxVal);
        }
        prevRandom = val;
        return val;
    }

    public void SetSizeByVelocity(float v)
    {
        // Worked example: factorScale 0.01 and v 20 give a scale of 0.8.
        scaleVal = 1 - (factorScale * v);
        transform.localScale = new Vector3(scaleVal, scaleVal, 1f);
    }

    // Update is called once per frame
    private void Update()
    {
        if (G.GameControl != null && G.GameControl.IsGameEnded) { return; }

        if (car != null)
        {

            // Each frame the scale moves 10% of the way toward the velocity-based target.
            float targetScale = 1 - (factorScale * carBody.velocity.x);
            scaleVal = Mathf.Lerp(scaleVal, targetScale, 0.1f);
            transform.localScale = new Vector3(scaleVal,scaleVal,1f);
            float deltaX = target.position.x - prevTargetPos.x;
            prevTargetPos = target.position;

            // Worked example: the car moves +2 and factorX is 0.5, so the row shifts 1 unit left.
            parentObj.position = new Vector3(parentObj.position.x - (deltaX * factorX), parentObj.position.y, parentObj.position.z);


            // The loop runs over a copy because tiles are removed from bgs inside it.
            Transform[] copy = bgs.ToArray();
            foreach (Transform t in copy)
            {
                if (t != null)
                {
                    
                    if (deltaX > 0)
                    {
                        // When the car moves right, a tile whose centre is left of minX, measured
                        // from this object's position, is dropped.
                        if (t.position.x - transform.position.x < minX)
                        {
                            bgs.Remove(t);
                            Destroy(t.gameObject);
                            addRight = true;
                        }
                    }
                    else if (deltaX < 0)
                    {
                        if (t.position.x - transform.position.x > maxX)
                        {
                            bgs.Remove(t);
                            Destroy(t.gameObject);
                            addLeft = true;
                        }
                    }
                }
            }

            if (addRight)
            {
                addRight = false;
                // update to max
                maxRight = bgs[0];
                Transform[] copy2 = bgs.ToArray();
                foreach (Transform t in copy2)
                {
                    if (t != null && t.localPosition.x > maxRight.localPosition.x)
                    {
                        maxRight = t;
                    }
                }

                // The new tile is placed one tile width beyond the rightmost remaining tile.
                AddASprite(maxRight.localPosition.x + spriteWidth);
            }
            if (addLeft)
            {
                addLeft = false;
                // update to min
                maxLeft = bgs[0];
                Transform[] copy2 = bgs.ToArray();
                foreach (Transform t in copy2)
                {
                    if (t != null && t.localPosition.x < maxLeft.localPosition.x)
                    {
                        maxLeft = t;
                    }
                }

                // Mirrors the right-side case: the new tile goes one width left of the leftmost
                // remaining tile.
                AddASprite(maxLeft.localPosition.x - spriteWidth);
            }
        }
    }
}
