/*
 * Governs one fired weapon object. On Start it receives an impulse of acceleration along y, plus a
 * random sideways part in ±xAxisRnd. Optional timers either destroy it after destroyAtTimer, or
 * keep its collider off for countDownTimer, arm it for 0.1 s and then destroy it. When its trigger
 * meets an object tagged targetTag, it calls Hit on that object's Vehicle_AI with its own delay
 * and force time.
 */
using UnityEngine;
using System.Collections;


public class WeaponSystem : MonoBehaviour {


    public bool useCountDown;
    public float countDownTimer = 3f;

    public bool useDestroyTimer;
    public float destroyAtTimer = 3f;

    public float explosionDelay;
    public float explosionForceTime = 0.5f;

    public string targetTag;
    public float acceleration;
    public float xAxisRnd;

    public bool destroyAtCollision;

    private Rigidbody2D mRB2D;
    private Collider2D mCollider2D;

    private UpgradeController upgradeController;

    void Awake()
    {
        mRB2D = GetComponent<Rigidbody2D>();
        mCollider2D = GetComponent<Collider2D>();
        upgradeController = GameObject.FindGameObjectWithTag("UpgradeController").GetComponent<UpgradeController>();
    }

    void Start()
    {
        if (useCountDown)
        {
            mCollider2D.enabled = false;
            StartCoroutine(StartingCountDown(countDownTimer));
        }

        if (useDestroyTimer)
        {
            StartCoroutine(StartingDestroyTimer(destroyAtTimer));
        }

        mRB2D.AddForce(new Vector2(Random.Range(-xAxisRnd, xAxisRnd), acceleration), ForceMode2D.Impulse);


    }

    IEnumerator StartingDestroyTimer(float timer)
    {
        yield return new WaitForSeconds(timer);
        Destroy(gameObject);
    }

    IEnumerator StartingCountDown(float timer)
    {

        yield return new WaitForSeconds(timer);
        GetComponent<Collider2D>().enabled = true;
        yield return new WaitForSeconds(0.1f); // add 0.1f to enable it and let it hit a vehicle.
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(targetTag))
        {
            // Hit receives a sideways range of 1, a push of 5 along y and a torque of 100. The
            // target must carry a Vehicle_AI.
            other.GetComponent<Vehicle_AI>().Hit(1, 5, 100, explosionDelay, explosionForceTime);
            if (destroyAtCollision)
            {
                Destroy(gameObject);
            }
        }

        if (other.CompareTag("Barrier")) //Check if the weapon collides aginst a barrier
        {
            // As with vehicles, a weapon touching a barrier is pushed by 2 toward x = 0.
            if (mRB2D.position.x < 0)
            {
                mRB2D.AddForce(Vector2.right * 2, ForceMode2D.Impulse); //Push it right if it is on the left side
            }
            else
            {
                mRB2D.AddForce(Vector2.right * -2, ForceMode2D.Impulse); //Push it left if it is on the right side
            }

        }
    }
    
}
