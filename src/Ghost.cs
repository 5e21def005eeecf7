using UnityEngine;

/// <summary>
/// Wanders between random moveSpots, pausing startWaitTime seconds at each.
/// </summary>
public class Ghost : MonoBehaviour
{
    public float speed;
    private float waitTime;
    public float startWaitTime;

    public Transform[] moveSpots;
    private int randomSpot;

    private bool movingRight = true;

    // Use this for initialization
    void Start () {
        waitTime = startWaitTime;
        // Random.Range with int arguments excludes the upper bound, so the index is always valid;
        // an empty moveSpots array gives 0 and the first Update then throws.
        randomSpot = Random.Range(0, moveSpots.Length);

    }

    // Update is called once per frame
    void Update () {

        transform.position = Vector2.MoveTowards(transform.position, moveSpots[randomSpot].position, speed * Time.deltaTime);

        // Arrival uses a 0.2 tolerance rather than exact equality, since MoveTowards steps can
        // stop just short in float terms.
        if (Vector2.Distance(transform.position, moveSpots[randomSpot].position) < 0.2f)
        {
            if(waitTime <= 0)
            {
                randomSpot = Random.Range(0, moveSpots.Length);
                waitTime = startWaitTime;
            }
            else
            {
                waitTime -= Time.deltaTime;
            }

            // It turns only as it sets off for a new spot, to face it: -180 when the spot lies to
            // the left, 0 when it lies to the right.
            if (waitTime == startWaitTime && moveSpots[randomSpot].position.x < transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, -180, 0);
                movingRight = false;
            }
            else if (waitTime == startWaitTime && moveSpots[randomSpot].position.x > transform.position.x)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                movingRight = true;
            }


        }




    }
}
