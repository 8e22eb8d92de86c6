/*
 * Animates the child boxes dropping into view and later dropping away. Every wait uses real time,
 * so it runs even with a time scale of zero. Awake lifts every child 12 units and sorts the boxes
 * by height, lowest first. FallIn moves them down 12 units in shuffled groups of up to six, with a
 * delay between boxes that shrinks by a factor after each one, and a punch bounce when each lands.
 * FallOut waits until that has finished and then drops the boxes another 12 units in order. Both
 * run the given callback at the end.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BoxSpawner_CS : MonoBehaviour
{
    [SerializeField]
    float _boxSpawnTime;

    [SerializeField]
    float _boxSpawnTimeReduce;

    [SerializeField]
    float _fallTime;

    [SerializeField]
    Ease _fallInEase;

    [SerializeField]
    Ease _fallOutEase;

    [SerializeField]
    float _punchTime;

    [SerializeField]
    Vector3 _punch;

    [SerializeField]
    int _punchVibro;

    Transform[] _boxes;

    bool _isFallenIn;
    bool _isFallingIn;

    /// <summary>
    /// Delay before the next box. It starts at _boxSpawnTime and is multiplied by
    /// _boxSpawnTimeReduce after each box, so a factor of 0.9 gives 0.2, 0.18, 0.162 and so on.
    /// </summary>
    float _currentBoxSpawnTime;

    void Awake()
    {
        _currentBoxSpawnTime = _boxSpawnTime;

        _boxes = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            _boxes[i] = transform.GetChild(i);
            // The lift of 12 units lets the relative -12 tween in FallInRoutine bring each box
            // back to where it was placed.
            _boxes[i].Translate(new Vector3(0, 12, 0));
        }

        // Sorted by world y after the lift, lowest first, so the groups of six in FallInRoutine
        // follow this order.
        Array.Sort(_boxes, Compare);
    }

    public void FallIn(Action func)
    {
        _isFallingIn = true;
        StartCoroutine("FallInRoutine", func);
    }

    public void FallOut(Action func)
    {
        StartCoroutine("FallOutRoutine", func);
    }

    IEnumerator FallInRoutine(Action func)
    {
        _currentBoxSpawnTime = _boxSpawnTime;
        // Sorting orders count down from 1000, so each later box draws beneath the earlier ones.
        var counter = 1000;
        var currentIndex = 0;
        G.SFXManager.BoxesFall();
        while(currentIndex < _boxes.Length)
        {
            // At most six boxes per group; with 14 boxes the groups are 6, 6 and 2.
            var toRead = Mathf.Clamp(_boxes.Length - currentIndex, 0, 6);
            Transform[] group = new Transform[toRead];

            Array.Copy(_boxes, currentIndex, group, 0, toRead);

            group.Shuffle();

            foreach (var t in group)
           {
                if (t != null)
                {
                    t.GetComponent<SpriteRenderer>().sortingOrder = counter--;
                    G.RewiredManager.Rumble(0.1f,0.1f,1,true);
                    t.DOMoveY(-12, _fallTime)
                        .SetEase(_fallInEase)
                        .SetRelative()
                        .SetUpdate(true).OnComplete(()=>Bounce(t));
                    yield return new WaitForSecondsRealtime(_currentBoxSpawnTime);
                    _currentBoxSpawnTime *= _boxSpawnTimeReduce;
                }
            }

            currentIndex  += toRead;
        }

        // One extra fall duration lets the last box's tween finish before the flags change and the
        // callback runs.
        yield return new WaitForSecondsRealtime(_fallTime);
        _isFallingIn = false;
        _isFallenIn = true;

        if (func != null)
        {
            func();
        }
    }

    IEnumerator FallOutRoutine(Action func)
    {
        // Blocks until FallIn has fully completed, so calling FallOut straight after FallIn still
        // waits for every box to land.
        yield return new WaitWhile(() => !_isFallenIn || _isFallingIn);

        _currentBoxSpawnTime = _boxSpawnTime;

        for (int i = 0; i < transform.childCount; i++)
        {
            G.RewiredManager.Rumble(0.1f,0.1f,1,true);
            _boxes[i].DOMoveY(-12, _fallTime)
                .SetEase(_fallOutEase)
                .SetRelative()
                .SetUpdate(true);
            yield return new WaitForSecondsRealtime(_currentBoxSpawnTime);
            _currentBoxSpawnTime *= _boxSpawnTimeReduce;
        }

        yield return new WaitForSecondsRealtime(_fallTime);

        if (func != null)
        {
            func();
        }
    }

    public int Compare(Transform x, Transform y)
    {
        if (x.position.y < y.position.y)
        {
            return -1;
        }else if(x.position.y > y.position.y)
        {
            return 1;
        }else
        {
            return 0;
        }
    }

    void Bounce(Transform t)
    {
        t.DOPunchPosition(_punch, _punchTime, _punchVibro).SetUpdate(true);
    }
}
