/*
 * Controls one pooled traffic vehicle. Each activation gives it a random sprite, tint and speed,
 * restores its layer and rotation, and starts a horn loop plus a proximity check that adjusts its
 * speed to nearby traffic. Every physics step it is pushed down the road with its velocity capped.
 * A weapon calls Hit, which after a delay turns the vehicle into a burning wreck, knocks it with
 * an impulse and torque, scores a point, then lets it drift on slowly. Disabling stops all its
 * coroutines and undoes the hit state so the pool can reuse it.
 */
using UnityEngine;
using System.Collections;

public class Vehicle_AI : MonoBehaviour {


    public Sprite[] vehicles;
    public Sprite wreck;
    public LayerMask myMask;
    public AudioClip[] horn;
    
    protected Rigidbody2D mRB2D;
    protected SpriteRenderer carSpriteRenderer;
    protected SpriteRenderer wreckSpriteRenderer;
    protected Sprite defaultVeh;
    protected Sprite defaultTrailer;
    protected bool startingPosPossitive;

    protected Transform proximityChecker;
    protected Transform proximityCheckerBack;

    protected AudioSource mAudio; //Required audio source...

    private Vector2 despawnPos;
    private GameObject flames;
    private GameObject explosion;

    private float originalMinSpeed;
    private float originalMaxSpeed;
    private string originalTag;
    private string originalSortingLayer;
    private float minSpeed;
    private float maxSpeed;
    private float Speed;
    private bool DisableSelfMove;

    public float speedMultiplier = 1;
    private ControllerOfGame gameController;
    private bool simulatingHit = false;

    /// <summary>
    /// Needs children named Car Sprite, Proximity/Front, Proximity/Back, Effects/Flames and
    /// Effects/Explosion. The starting tag and sorting layer are captured here so they can be
    /// restored on reuse.
    /// </summary>
    protected virtual void Awake()
    {
        carSpriteRenderer = transform.FindChild("Car Sprite").GetComponent<SpriteRenderer>();
        defaultVeh = carSpriteRenderer.sprite;
        mRB2D = GetComponent<Rigidbody2D>();
        proximityChecker = transform.FindChild("Proximity").FindChild("Front");
        proximityCheckerBack = transform.FindChild("Proximity").FindChild("Back");
        flames = transform.FindChild("Effects").FindChild("Flames").gameObject;
        explosion = transform.FindChild("Effects").FindChild("Explosion").gameObject;
        originalTag = transform.tag;
        originalSortingLayer = carSpriteRenderer.sortingLayerName;
        mAudio = GetComponent<AudioSource>();
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
    }

    protected virtual void OnEnable()
    {
        RandomizeCar();
        minSpeed = 4;
        maxSpeed = 8;
        // Speed is the cruising cap used in FixedUpdate. For example, a roll of 6 with
        // speedMultiplier 1.5 gives 9, which FixedUpdate still limits to maxSpeed 8.
        Speed = Random.Range(minSpeed, maxSpeed) * speedMultiplier;
        mAudio.pitch = Random.Range(0.8f, 1.2f);
        StartCoroutine(HornSFX());
        StartCoroutine(ProximityChecker());
    }

    IEnumerator HornSFX()
    {
        yield return new WaitForSeconds(Random.Range(2f, 8f));
        while (true)
        {
            GetComponent<AudioSource>().PlayOneShot(horn[Random.Range(0, horn.Length)]);
            yield return new WaitForSeconds(Random.Range(4f, 8f));
        }
    }

    protected virtual void FixedUpdate()
    {
        // Caps velocity at the smaller of Speed and maxSpeed. Move keeps adding downward force
        // each step, so the vehicle runs at that cap.
        if (Speed < maxSpeed)
            mRB2D.velocity = Vector2.ClampMagnitude(mRB2D.velocity, Speed);
        else
            mRB2D.velocity = Vector2.ClampMagnitude(mRB2D.velocity, maxSpeed);

        if(!DisableSelfMove)
            Move();
    }

    public void Hit(float xAxisRnd, float explosionInitialForce, float torque, float explosionDelay, float explosionForceTime)
    {
        // A hit that arrives while another is still being simulated is dropped. The local sideways
        // push is random in ±xAxisRnd, the push along y is fixed, and the torque is random in
        // ±torque.
        if (!simulatingHit)
        {
            StartCoroutine(SimulateHit(new Vector2(Random.Range(-xAxisRnd, xAxisRnd), explosionInitialForce), Random.Range(-torque, torque), explosionDelay, explosionForceTime));
        }
    }

    IEnumerator SimulateHit(Vector2 explosionInitialForce, float torque, float explosionDelay, float explosionForceTime)
    {
        simulatingHit = true;
        yield return new WaitForSeconds(explosionDelay);
        gameController.AddScore(1);
        flames.SetActive(true);
        explosion.SetActive(true);
        // Moving to the Default layer and the Wreck tag marks the vehicle as destroyed, and
        // ProximityChecker stops once it sees the Wreck tag.
        gameObject.layer = LayerMask.NameToLayer("Default");
        transform.tag = "Wreck";
        carSpriteRenderer.sortingLayerName = "Wreck";
        carSpriteRenderer.sprite = wreck;
        // Self-propulsion is turned off and velocity zeroed, so the impulse and torque alone move
        // the wreck for explosionForceTime.
        DisableSelfMove = true;
        mRB2D.velocity = Vector2.zero;
        mRB2D.AddRelativeForce(explosionInitialForce, ForceMode2D.Impulse);
        mRB2D.AddTorque(torque);
        yield return new WaitForSeconds(explosionForceTime);
        // Afterwards the wreck resumes moving down the road, capped at 3.5.
        Speed = 3.5f;
        DisableSelfMove = false;
        simulatingHit = false;
        
    }

    /// <summary>
    /// Reverts effects, tag and simulatingHit for pool reuse. Layer, sorting layer and sprite are
    /// reset in RandomizeCar on the next enable.
    /// </summary>
    protected virtual void OnDisable()
    {
        if(flames.activeSelf)
        flames.SetActive(false);
        if (explosion.activeSelf)
            explosion.SetActive(false);
        if (transform.tag != originalTag)
        transform.tag = originalTag;
        StopAllCoroutines();
        simulatingHit = false;
    }

    protected void RandomizeCar()
    {
        carSpriteRenderer.sprite = vehicles[Random.Range(0, vehicles.Length)];
        carSpriteRenderer.sortingLayerName = originalSortingLayer;
        if(gameObject.layer != LayerMask.NameToLayer("Vehicles"))
        gameObject.layer = LayerMask.NameToLayer("Vehicles");
        carSpriteRenderer.color = new Color(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f));
        mRB2D.angularVelocity = 0;
        mRB2D.MoveRotation(0f);
        DisableSelfMove = false;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Barrier")) //Check if the vehicle collides aginst a barrier
        {
            // The push of 2 always points toward x = 0, away from the barrier on that side.
            if (mRB2D.position.x < 0)
            {
                mRB2D.AddForce(Vector2.right * 2, ForceMode2D.Impulse); //Push it right if the vehicle is on the left side
            }
            else
            {
                mRB2D.AddForce(Vector2.right * -2, ForceMode2D.Impulse); //Push it left if the vehicle is on the right side
            }

        }

        if (CompareTag("Wreck") && other.CompareTag("Wreck"))
        {
            return;
        }

    }

    IEnumerator ProximityChecker()
    {
        while (true) //Continuously search for targets
        {
            if (gameObject.tag == "Wreck")
                break;
            
            RaycastHit2D checkForVehicleFront = Physics2D.Linecast(proximityChecker.position, new Vector2(proximityChecker.position.x, proximityChecker.position.y - 5), myMask.value); //Create a point to point linecast in the x and y axis
            RaycastHit2D checkForVehicleBack = Physics2D.Linecast(proximityCheckerBack.position, new Vector2(proximityCheckerBack.position.x, proximityCheckerBack.position.y + 5), myMask.value); //Create a point to point linecast in the x and y axis
            
            
            // Every half second the speed changes by 1. It goes down when something is ahead and
            // Speed is above 3, and up when something is behind and Speed is at most maxSpeed. So
            // 3.5 drops only once, to 2.5, while 7.5 can rise to 8.5, which FixedUpdate caps at 8.
            if (checkForVehicleFront.collider && Speed > 3) //Does it succesfully linecast a vehicle
            {
                Speed--; //slow down
            }
            if (checkForVehicleBack.collider && Speed <= maxSpeed) //Does it succesfully linecast a vehicle
            {
                Speed++; //speed up
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
    private void Move()
    {
        mRB2D.AddForce(Vector2.up * -10, ForceMode2D.Force); //Push it down the road
    }
}
