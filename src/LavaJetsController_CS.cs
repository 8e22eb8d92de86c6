/*
 * Spawns lava jet particle systems on the ground near the camera at random intervals.
 */
using System.Collections;
using UnityEngine;

public class LavaJetsController_CS : MonoBehaviour
{
    private Transform _camera;
    [SerializeField] private ParticleSystem _lavaJets;
    [SerializeField] private LayerMask _mask;
    [SerializeField] private Vector2 _randomTimeRange;
    [SerializeField] private Vector2 _randomSpaceRange;
    private RaycastHit2D[] _hits = new RaycastHit2D[1];

    // Start is called before the first frame update
    void Start()
    {
        _camera = Camera.main.transform;
        StartCoroutine("Jets");
    }

    private IEnumerator Jets()
    {
        float random = Random.Range(_randomSpaceRange.x, _randomSpaceRange.y);
        // The ray starts at height 500, a random distance from the camera's x within
        // _randomSpaceRange, and reaches 600 units down. On a miss nothing spawns, but the loop
        // continues.
        if (Physics2D.RaycastNonAlloc(new Vector2(_camera.position.x + random, 500f), Vector2.down, _hits, 600f, _mask) > 0 )
        {
            ParticleSystem p = Instantiate(_lavaJets, transform);
            p.transform.position = _hits[0].point + new Vector2(0, -5f);
            p.gameObject.SetActive(true);
            p.Play();
        }
        
        yield return new WaitForSeconds(Random.Range(_randomTimeRange.x, _randomTimeRange.y) * 2f);
        // Each round ends by starting a fresh coroutine by name, which keeps the cycle going. The
        // wait is the random range doubled, so a 3–5 range gives 6–10 seconds.
        StartCoroutine("Jets");
    }
}
