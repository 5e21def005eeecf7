/*
 * Patrols moveSpots: moves to a random spot, waits startWaitTime seconds, then picks another and
 * plays its AudioSource on setting off.
 */
using UnityEngine;

public class Lemurs : MonoBehaviour
{
    public float speed;
    private float waitTime;
    public float startWaitTime;

    public Transform[] moveSpots;
    private int randomSpot;

    // Use this for initialization
    void Start()
    {
        waitTime = startWaitTime;
        randomSpot = Random.Range(0, moveSpots.Length);

    }

    // Update is called once per frame
    void Update()
    {

        transform.position = Vector2.MoveTowards(transform.position, moveSpots[randomSpot].position, speed * Time.deltaTime);

        // Within 0.2 units counts as arrived; only then does the wait timer run down.
        if (Vector2.Distance(transform.position, moveSpots[randomSpot].position) < 0.2f)
        {
            if (waitTime <= 0)
            {
                // Integer Random.Range excludes its top, so the index fits moveSpots; repeats are
                // possible.
                randomSpot = Random.Range(0, moveSpots.Length);
                waitTime = startWaitTime;

                gameObject.GetComponent<AudioSource>().Play();
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
        }




    }
}
