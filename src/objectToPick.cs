/*
 * Makes a scene object that the player can pick up into an inventory, throw, place and have saved.
 * A child trigger forwards enter and exit messages by name; while the player stands inside it,
 * canPick is 1 and Update keeps the pickup icon between the object and the player's head. Clicking
 * the icon hands this transform to the player by BroadcastMessage. Throwing re-adds a Rigidbody,
 * pushes it along the view, and later freezes it once it stops. Save and load keys combine the
 * scene name, the object's starting local position and a save point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
//******************************************************************************************
//obiect, field to wklada w i pozycja
//holdPoint - punkt na ktory sie zklada objekt
//
//******************************************************************************************

public class objectToPick : MonoBehaviour
{
    //pick up system
    public int inHand = 0;
    /// <summary>
    /// Set by fcPositionInInventory; it is saved and is restored only when the object loads as
    /// held.
    /// </summary>
    public int positionInInventory = 0;
    public Transform holdPoint;
    public Transform player;
    /// <summary>
    /// Becomes 1 only when the player enters while the object is pickable, not placed and not held;
    /// it gates icon tracking, the click and the delayed icon show.
    /// </summary>
    public int canPick = 0;
    public GameObject button;
    public Collider pickUpCollider;
    public Collider objectCollider;
    public Collider playerCollider;
    public string idObjectName;
    public string objectName;
    public AudioSource soundClick;
    public AudioSource soundImpact;
    public AudioClip[] impactSounds;
    public LayerMask layerMaskAction = 0;
    public  int pickable = 1;
    public Transform playerHead;
    public Transform playerInventory;
    public Transform mainControll;
    /// <summary>
    /// When 1, trigger entry is ignored and loading leaves the transform untouched.
    /// </summary>
    public int objectOnPlace = 0;
    /// <summary>
    /// Receives "fcExucuteFunctions" when picked up, until fcNullOnPickUp clears it.
    /// </summary>
    public GameObject onObjectPickUp;
    /// <summary>
    /// Receives "fcExucuteFunctions" on every throw.
    /// </summary>
    public GameObject onObjectThrow;
    public Vector3 iconPosition;
    public Vector3 newIconPosition;

    /// <summary>
    /// Scales the throw force; with 1 the push is about 1.12 units of force.
    /// </summary>
    public  float throwingPower = 1;
    /// <summary>
    /// Applied as angularDrag one second after a throw.
    /// </summary>
    public  float groundDrag = 20;
    /// <summary>
    /// Distance in world units from the object's centre toward the head where the icon sits.
    /// </summary>
    public  float iconDistance = 0.3f;

    //editorOnly
    public  Color gizmoColor;


    // saving system
    public string idX;
    public string idY;
    public string idZ;
    public string savedPoint;

    //*************************************************************************************

    void OnDrawGizmos()
    {
        // Drawn half a unit above the pivot so it clears the mesh.
        Gizmos.DrawIcon(transform.position + new Vector3(0f, 0.5f, 0f), "plus_green.png", false);


    }

    void Awake()
    {
        //get idenetyfication numbers of object

        idX = transform.localPosition.x.ToString();
        idY = transform.localPosition.y.ToString();
        idZ = transform.localPosition.z.ToString();
    }

    void Start()
    {
       
        // Captured before the button is hidden.
        iconPosition = button.transform.position;
        button.SetActive(false);

        // Each tagged object must exist: FindGameObjectWithTag returns null otherwise and
        // .transform throws.
        playerHead = GameObject.FindGameObjectWithTag("MainCamera").transform;
        playerInventory = GameObject.FindGameObjectWithTag("playerInventory").transform;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        mainControll = GameObject.FindGameObjectWithTag("mainControll").transform;


        // Used by the throw to ignore player contact for half a second.
        playerCollider = player.GetComponent(typeof(Collider)) as Collider;
    }

    void Update()
    {
        // pick up system

        if (canPick == 1)
        {
            // make button LookAt player

            button.transform.LookAt(playerHead);

            // Recomputed every frame, so the icon follows the player's head around the object.
            fcNewIconPosition();
        }
    }

    private void fcTriggerEnter(Collider other)
    {
        // Enters are ignored while the object is placed or held, for anything not tagged Player,
        // and when pickable is not 1.
        if (objectOnPlace == 0 && inHand == 0)
            if (other.CompareTag("Player"))
                if (pickable == 1)
                {
                    canPick = 1;

                    // The icon appears 0.1 s later, not immediately.
                    StartCoroutine(waitForActiveButton());
                }
    }

    private void fcTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            
            // Leaving hides the icon at once and blocks the click.
            canPick = 0;
            button.SetActive(false);
        }
    }

    IEnumerator waitForActiveButton()
    { 
        yield return new WaitForSeconds(0.1f);
        // A player who left in the meantime gets no icon.
        if(inHand == 0 && canPick == 1)
        button.SetActive(true);
    }


    /// <summary>
    /// The pickup trigger is disabled so a held object cannot re-trigger, and the Rigidbody is
    /// removed so physics stops moving it.
    /// </summary>
    private void fcInHand(int _inHand)
    {
        inHand = _inHand;
        pickUpCollider.enabled = false;

        //jesli jest rigidbody TO usun :]
        if (gameObject.GetComponent<Rigidbody>())
            Destroy(gameObject.GetComponent<Rigidbody>());
    }

    /// <summary>
    /// Runs one second after a throw, so the object cannot be picked up again in mid-flight.
    /// </summary>
    IEnumerator enablePickUpTrigger()
    {
        yield return new WaitForSeconds(1);
        pickUpCollider.enabled = true;
        gameObject.GetComponent<Rigidbody>().angularDrag = groundDrag;
    }

    public void fcNullOnPickUp()
    {
        onObjectPickUp = null;
    }

    void fcUnparentObject()
    {
        transform.parent = null;
    }

    /// <summary>
    /// Throw sequence: ignore the player, reparent, enable physics, push, then schedule the freeze
    /// check, the collision restore and the pickup restore.
    /// </summary>
    void fcUnparentObjectPutobjectAway()
    {
        // Keeps the object from hitting the player as it leaves; fcWaitCollision undoes this after
        // 0.5 s.
        Physics.IgnoreCollision(objectCollider, playerCollider, true);
        //deselect button
        EventSystem.current.SetSelectedGameObject(null);

        //odspianiscane od ojciec i matek- miary
        transform.parent = transform.root;

        //add Rigidbody
        if (gameObject.GetComponent<Rigidbody>() == null)
            gameObject.AddComponent<Rigidbody>();

        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        // Adding 0.5 up tilts the throw: looking straight ahead along (0,0,1) gives (0,0.5,1).
        Vector3 throwDirection = playerHead.forward + new Vector3(0, 0.5f, 0);
        gameObject.GetComponent<Rigidbody>().AddForce(throwDirection * throwingPower);

        // Polling starts after 5 s, leaving time for the object to fly and settle.
        startChechVelocity();
        StartCoroutine(fcWaitCollision());
        StartCoroutine(enablePickUpTrigger());

        if (onObjectThrow != null)
            onObjectThrow.SendMessage("fcExucuteFunctions");
    }

    public void fcMakeButtonInteractive(int _active)
    {

    }

    IEnumerator fcWaitCollision()
    {
        yield return new WaitForSeconds(0.5f);
        Physics.IgnoreCollision(objectCollider, playerCollider, false);

    }

    /// <summary>
    /// Freezes the object only once its speed is exactly zero and gravity is non-zero, then stops
    /// the repeating call.
    /// </summary>
    void fcCheckVelocity()
    {
        if (gameObject.GetComponent<Rigidbody>() != null)
        {
            if (gameObject.GetComponent<Rigidbody>().velocity.magnitude == 0 && Physics.gravity != new Vector3(0, 0, 0))
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                CancelInvoke ("fcCheckVelocity");
            }
        }
    }

    public void cancelCheckVelocity()
    {
        CancelInvoke("fcCheckVelocity");
    }

    public void startChechVelocity()
    {
        // First check after 5 s, then every 2 s until cancelled.
        InvokeRepeating("fcCheckVelocity", 5, 2);
    }

    //if pickup button is pressed
    void fcSetObjectIDToPlayerInventory()
    {
        // BroadcastMessage reaches the player object and all its children, giving them this
        // transform and the point it is held at.
        player.BroadcastMessage("fcSetInventoryObjectID", transform);
        player.BroadcastMessage("fcSetHoldPoint", holdPoint);
        button.SetActive(false);
        soundClick.Play();
        canPick = 0;

        //innformuje obiekt przenza mnie ze zosatl podniesiony (i nie moze byc wykonany drugi raz)
        if (onObjectPickUp != null)
            onObjectPickUp.SendMessage("fcExucuteFunctions");

        // Stops the freeze check, so a held object is not made kinematic.
        CancelInvoke("fcCheckVelocity");
    }

    //buttonPick on click
    public void fcButtonObjectToInventoty()
    {
        // The click works only while the player is in range and can see the icon.
        if (isObjectVisibleByPlayer() == true && canPick == 1)
            player.BroadcastMessage("fcAtachtObjectToInventory", transform);  //button on click
    }

    public void fcPositionInInventory(int _index)
    {
        positionInInventory = _index;
    }

    ////player can see object
    private bool isObjectVisibleByPlayer()
    {
        RaycastHit hit;
        // Any hit on layerMaskAction between the icon and the head counts as blocked.
        if (Physics.Linecast(button.transform.position, playerHead.transform.position, out hit, layerMaskAction) == true)
            return false;

        else
            return true;
    }

    public void fcLoadInventoryObjectName()
    {
        // The name is refreshed from idObjectName on every call, then shown through mainControll.
        objectName = ltLoad.ltl.fcGT(idObjectName);
        mainControll.SendMessage("fcSetInventoryText", objectName);
    }

    public string getObjectInventoryName()
    {
        objectName = ltLoad.ltl.fcGT(idObjectName);
        return objectName;
    }

    /// <summary>
    /// Placing hides the icon; objectOnPlace then blocks further trigger entries.
    /// </summary>
    public void atachtObjectOnPlace()
    {
        objectOnPlace = 1;
        button.SetActive(false);
        fcObjectOnPlace(1);
    }

    public void fcObjectOnPlace(int _onPlace)
    {
        objectOnPlace = _onPlace;
    }

    void fcSetPlayerHead(Transform _head)
    {
        playerHead = _head;
    }

    void fcIsObjectPickable(int _pickable)
    {
        pickable = _pickable;
    }

    //space between object and player
    void fcNewIconPosition()
    {
        //reset new icon position
        newIconPosition = new Vector3(0, 0, 0);

        //get character vector and atach it to button
        newIconPosition = iconDistance * Vector3.Normalize((playerHead.transform.position - transform.position)) + transform.position;

        //set new icon position
        button.transform.position = newIconPosition;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Player contacts make no sound; for other contacts the isPlaying check lets only the
        // first contact start the sound.
        if (!collision.transform.CompareTag("Player"))
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                Debug.DrawRay(contact.point, contact.normal, Color.white);

                //impact sounds
                if (impactSounds.Length > 0)
                    if (impactSounds[0] != null)
                        if (!soundImpact.isPlaying)
                        {
                            // Random pitch and volume keep repeated impacts from sounding
                            // identical.
                            soundImpact.pitch = Random.Range(0.7f, 1.3f);
                            soundImpact.volume = Random.Range(0.6f, 1f);
                            soundImpact.Play();
                        }
            }
        }
    }

    ///Save section ***********

    void fcSaveGame(string _point)
    {
        //get point to save from
        savedPoint = _point;

        //save chunks
        PlayerPrefsX.SetVector3(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                            "pos", transform.position);
        // Keys join the pieces with no separator except the spaces between ids: scene "L1", ids 2,
        // 0, 5 and point "A" give "L12 0 5Apos".
        PlayerPrefsX.SetVector3(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                            "rot", transform.localEulerAngles);

        PlayerPrefs.SetInt(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                            "inHand", inHand);
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                            "objectOnPlace", objectOnPlace);

        // The key spelling "posInInvemtory" must stay identical in fcLoadGame or the slot loads as
        // 0.
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                            "posInInvemtory", positionInInventory);


    }

    void fcLoadGame(string _point)
    {

        // A missing inHand key loads as not held; a missing objectOnPlace key keeps the current
        // value.
        inHand = PlayerPrefs.GetInt(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point + "inHand", 0);
        objectOnPlace = PlayerPrefs.GetInt(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point + "objectOnPlace", objectOnPlace);

        //pick upable objects
        if (inHand == 1)
        {
        // A held object restores only its slot, not its transform, and asks the player to put it
        // back in the inventory.
        positionInInventory = PlayerPrefs.GetInt(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                            "posInInvemtory", 0);

        canPick = 1;
        StartCoroutine(loadInventory());
        }

       else if (objectOnPlace == 0)
        {
            // A free object restores position and rotation, keeping its current values when no key
            // exists.
            transform.position = PlayerPrefsX.GetVector3(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                                                "pos", transform.position);
            transform.localEulerAngles = PlayerPrefsX.GetVector3(Application.loadedLevelName + idX + " " + idY + " " + idZ + _point +
                                                                "rot", transform.localEulerAngles);
        }

        // A placed object keeps its scene transform and only hides its icon.
        if (objectOnPlace == 1)
            {
            button.SetActive(false);

            }
    }

    /// <summary>
    /// Public route by which the inventory saves this object under a given point.
    /// </summary>
    public void fcSavedFromInventory(string _point)
    {
        //chunk save from inventory
        fcSaveGame(_point);
    }

    IEnumerator loadInventory()
    {
        // Waits 0.1 s before asking the player to reload the inventory slot.
        yield return new WaitForSeconds(0.1f);
        player.BroadcastMessage("fcLoadInventory", gameObject);
    }
}
