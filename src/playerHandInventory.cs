/*
 * Runs the player's hand inventory. Items go into a list, are parented under this transform at
 * inventoryPoint and are shown one at a time, while the forward, middle and backward names go to
 * mainUIcontroll. Update makes the Use button a raycast from the crosshair that clicks UI Buttons
 * or messages the hit object's parent, makes Throw put the item down, and makes wheel, axis or
 * touch input step the selection. Removal goes through fcPutObjectOut, which renumbers the
 * remaining items and reselects after delays. Save and load store the count and index in
 * PlayerPrefs; loading fills the list with null slots that fcLoadInventory fills by each item's
 * stored position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Keeps picked-up items as children of this transform. inventoryIndex selects the one shown, and
/// while switchingInventoryObject is true, selection, pickup, put-down and placement are ignored.
/// </summary>
public class playerHandInventory : MonoBehaviour
{
    /// <summary>
    /// List order is the inventory order; fcRenumberInventory tells each item its index again after
    /// a removal.
    /// </summary>
    private List<GameObject> myArrayListInventory = new List<GameObject>();
    public int inventoryIndex;
    public GameObject inventotyItem;
    public objectToPick myObjectToPick;
    public Transform inventoryPoint;
    public Transform inventoryObject;
    public Transform objectDesPlace;
    public Transform[] possibleObjectsToPlace;
    public int inventoryHand;
    public Transform putAwayPoint;
    public Transform cameraRoot;
    public LayerMask layerMaskAction = 0;
    public bool switchingInventoryObject;
    public float distanceInfo;
    public Vector2 pointPos;
    public int inventoryCount;
    public string savedPoint;
    public Vector3 startPosition;
    public Transform mainControll;
    public string inventoryObjectNameForward;
    public string inventoryObjectNameMiddle;
    public string inventoryObjectNameBackward;
    public mainUIcontroll myMainUIcontroll;
    public GameObject tempButton;
    public GameObject currentSelectedButton;
    public GameObject lastSelectedButton;
    public GameObject topParBut;
    /// <summary>
    /// A value of 1 lets Throw put the held item down; fcCanPutObjectDown changes it.
    /// </summary>
    public int canPutObjectDown = 1;
    void Awake()
    {
        // The hand starts offset down and to the side, and Update slides it back to the local
        // origin.
        startPosition = new Vector3(0.1f, -0.2f, 0);
        transform.localPosition = startPosition;
        // Needs an object tagged mainControll that carries mainUIcontroll, or the first UI call
        // fails.
        mainControll = GameObject.FindGameObjectWithTag("mainControll").transform;
        myMainUIcontroll = mainControll.GetComponent<mainUIcontroll>();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerInputs.getButtonDown("Use"))
        {
            // The ray goes through the crosshair's screen point, not the mouse, and hits only
            // layers in layerMaskAction within 1000 units.
            Ray ray = Camera.main.ScreenPointToRay(new Vector2(crossHair.crosshairPos.x, crossHair.crosshairPos.y));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, layerMaskAction))
            {
                Transform topParent;
                // A hit on any child of a UI Button counts as a click on that button, unless an
                // item switch is under way.
                topParent = getTopParent(hit.transform);
                if (topParent)
                {
                    if (!switchingInventoryObject)
                    {
                        topParent.GetComponent<Button>().onClick.Invoke();
                    }
                }
                else
                {
                    // Hits outside buttons tell the hit object's parent where it was clicked;
                    // DontRequireReceiver keeps parents without mouseClicked free of errors.
                    if (hit.transform.parent != null)
                    {
                        hit.transform.parent.SendMessage("mouseClicked", hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                    if (!switchingInventoryObject)
                    {
                    }
                }
            }
        }

        if (PlayerInputs.getButtonDown("Throw"))
        {
            fcPutAwayObjectFromInventory();
        }

        // A positive scroll moves to the next slot and a negative scroll to the previous one.
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                selectUpInInventoty();
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                selectDownInInventoty();
            }
        }

        if (Input.GetButtonDown("SelectHorizontal") && Input.GetAxis("SelectHorizontal") > 0)
        {
            selectUpInInventoty();
        }
        if (Input.GetButtonDown("SelectHorizontal") && Input.GetAxis("SelectHorizontal") < 0)
        {
            selectDownInInventoty();
        }

        // On touch devices the two virtual buttons step up or down instead, at most one step per
        // frame.
        if (Input.touchCount > 0)
        {
            if (PlayerInputs.getButtonDown("SelectHorizontal"))
            {
                selectUpInInventoty();
            }
            else if (PlayerInputs.getButtonDown("SelectVertical"))
            {
                selectDownInInventoty();
            }
        }
        
        // At 0.3 units per second the hand covers the 0.22 units from startPosition to the origin
        // in about 0.75 s.
        float moveDistance = 0.3F * Time.deltaTime;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0, 0, 0), moveDistance);
    }

    /// <summary>
    /// Climbs the parents from the hit transform until one has a Button and returns it, or returns
    /// null once the root is passed without one.
    /// </summary>
    Transform getTopParent(Transform lowerObject)
    {
        Transform transform = lowerObject;
        while (!transform.GetComponent<Button>())
        {
            if (transform.parent != null)
            {
                transform = transform.parent;
            }
            else
            {
                return null;
            }
        }

        return transform;
    }

    void selectUpInInventoty()
    {
        // While the game is paused (timeScale 0), selection is ignored.
        if (Time.timeScale > 0)
        {
            // The index stays within the list; with 3 items it stops at 2.
            if ((!switchingInventoryObject) && (inventoryIndex < myArrayListInventory.Count - 1))
            {
                inventoryIndex++;
                StartCoroutine(fcSelectInInventoryAnimation());
            }
        }
    }

    void selectDownInInventoty()
    {
        if (Time.timeScale > 0)
        {
            if ((!switchingInventoryObject) && (inventoryIndex > 0))
            {
                inventoryIndex--;
                StartCoroutine(fcSelectInInventoryAnimation());
            }
        }
    }

    /// <summary>
    /// Resets the hand to startPosition, swaps the shown item after 0.1 s and clears
    /// switchingInventoryObject after another 0.4 s, so a pickup or removal stays blocked for 0.5
    /// s.
    /// </summary>
    IEnumerator fcSelectInInventoryAnimation()
    {
        transform.localPosition = startPosition;
        yield return new WaitForSeconds(0.1f);
        fcSelectInInventory();
        yield return new WaitForSeconds(0.4f);
        switchingInventoryObject = false;
    }

    /// <summary>
    /// Each neighbour is briefly activated to read its name through objectToPick. Once the names
    /// reach the UI, every item is hidden and only the one at inventoryIndex is shown and becomes
    /// inventoryObject. With an empty list only the middle name changes, to the empty text, and
    /// forward and backward keep their old values.
    /// </summary>
    void fcSelectInInventory()
    {
        if (myArrayListInventory.Count > 0)
        {
            myMainUIcontroll.fcDeactiveInventoryGUI(0);//show it
            if (myArrayListInventory[inventoryIndex] != null)
            {
                myArrayListInventory[inventoryIndex].gameObject.SetActive(true);
                myObjectToPick = myArrayListInventory[inventoryIndex].GetComponent<objectToPick>();
                inventoryObjectNameMiddle = myObjectToPick.getObjectInventoryName();
                myArrayListInventory[inventoryIndex].gameObject.SetActive(false);
            }
        }
        else
        {
            inventoryObjectNameMiddle = ltLoad.ltl.fcGT("empty_inventory");
        }
        if (myArrayListInventory.Count > 0 && myArrayListInventory[inventoryIndex] != null)
        {
            // A neighbour slot that fcLoadInventory has not filled yet reads as empty for now.
            if (inventoryIndex > 0 && myArrayListInventory[inventoryIndex - 1] != null)
            {
                myArrayListInventory[inventoryIndex - 1].gameObject.SetActive(true);
                myObjectToPick = myArrayListInventory[inventoryIndex - 1].GetComponent<objectToPick>();
                inventoryObjectNameBackward = myObjectToPick.getObjectInventoryName();
                myArrayListInventory[inventoryIndex].gameObject.SetActive(false);
            }
            else
            {
                inventoryObjectNameBackward = ltLoad.ltl.fcGT("empty_inventory");
            }
            // A forward slot exists only while inventoryIndex + 1 is still in the list; for
            // example, with count 3 and index 2 the empty text is shown.
            if ((inventoryIndex + 1) <= myArrayListInventory.Count - 1 && myArrayListInventory[inventoryIndex + 1] != null)
            {
                myArrayListInventory[inventoryIndex + 1].gameObject.SetActive(true);
                myObjectToPick = myArrayListInventory[inventoryIndex + 1].GetComponent<objectToPick>();
                inventoryObjectNameForward = myObjectToPick.getObjectInventoryName();
                myArrayListInventory[inventoryIndex].gameObject.SetActive(false);
            }
            else
            {
                inventoryObjectNameForward = ltLoad.ltl.fcGT("empty_inventory");
            }
        }
        myMainUIcontroll.fcSetInventoryText(inventoryObjectNameForward, inventoryObjectNameMiddle, inventoryObjectNameBackward);

        for (int i = 0; i < myArrayListInventory.Count; i++)
        {
            if (myArrayListInventory[i] != null)
            {
                myArrayListInventory[i].gameObject.SetActive(false);
            }
        }
        if (myArrayListInventory.Count > 0 && myArrayListInventory[inventoryIndex] != null)
        {
            inventoryCount = myArrayListInventory.Count;
            if (inventoryCount > 0)
            {
                inventotyItem = myArrayListInventory[inventoryIndex].gameObject;
                inventotyItem.SetActive(true);
                inventoryObject = inventotyItem.transform;
            }
        }
    }

    /// <summary>
    /// Removes the selected item and steps the index back one unless it is already 0: removing item
    /// 2 of 3 selects item 1, and removing item 0 keeps index 0.
    /// </summary>
    void fcPutObjectOut()
    {
        switchingInventoryObject = true;
        myArrayListInventory.RemoveAt(inventoryIndex);//remove from list
        if (myArrayListInventory.Count > 0)
        {
            fcRenumberInventory();
            if (inventoryIndex > 0)
            {
                inventoryIndex--;
                if (inventoryIndex == -1)
                {
                    inventoryIndex = 0;
                }
            }
        }
        else
        {
            // With the list now empty the GUI is hidden and switchingInventoryObject clears after
            // 0.9 s; otherwise the delayed reselect started by fcRenumberInventory clears it.
            StartCoroutine(waitForLastObjectInInventory());
            myMainUIcontroll.fcDeactiveInventoryGUI(1);
        }
        inventoryCount = myArrayListInventory.Count;
    }

    IEnumerator waitForLastObjectInInventory()
    {
        yield return new WaitForSeconds(0.9f);
        switchingInventoryObject = false;
    }

    /// <summary>
    /// Tells each remaining item its new index so the position it saves matches the list order;
    /// each item is active only for the call.
    /// </summary>
    void fcRenumberInventory()
    {
        for (int i = 0; i < myArrayListInventory.Count; i++)
        {
            myArrayListInventory[i].gameObject.SetActive(true);
            myObjectToPick = myArrayListInventory[i].GetComponent<objectToPick>();
            myObjectToPick.fcPositionInInventory(i);
            myArrayListInventory[i].gameObject.SetActive(false);

        }
        StartCoroutine(waitForPutObjectOut());
    }

    IEnumerator waitForPutObjectOut()
    {
        // Reselects after 0.23 s, and that clears switchingInventoryObject 0.5 s later, about 0.73
        // s after the removal.
        yield return new WaitForSeconds(0.23f);
        inventoryCount = myArrayListInventory.Count;
        if (myArrayListInventory.Count > 0) { StartCoroutine(fcSelectInInventoryAnimation()); }
    }

    /// <summary>
    /// Ignored during a switch; otherwise the new item goes to the end of the list, becomes
    /// selected and is moved into the hand.
    /// </summary>
    public void fcAtachtObjectToInventory(Transform _object)
    {
        if (!switchingInventoryObject)
        {
            switchingInventoryObject = true;
            inventoryObject = _object;
            fcPutObjectInArray();
            fcPutObjectToInventory();
        }
    }

    public void fcPutObjectInArray()
    {
        myArrayListInventory.Add(inventoryObject.gameObject);
        // The newest item is always selected; after adding a third item the index is 2.
        inventoryIndex = myArrayListInventory.Count - 1;
    }

    public void fcPutObjectToInventory()
    {
        inventoryObject.transform.position = inventoryPoint.position;
        inventoryObject.transform.rotation = inventoryPoint.rotation;
        inventoryObject.parent = transform;
        inventoryObject.BroadcastMessage("fcInHand", 1);
        inventoryObject.BroadcastMessage("fcPositionInInventory", inventoryIndex);
        inventoryObject.BroadcastMessage("fcSetObjectIDToPlayerInventory");
        StartCoroutine(fcSelectInInventoryAnimation());
    }

    /// <summary>
    /// Used after fcLoadGame has filled the list with nulls. Each restored item goes into the slot
    /// given by its positionInInventory, which must be below the saved count or the assignment
    /// throws.
    /// </summary>
    void fcLoadInventory(GameObject _inventoryObject)
    {
        myObjectToPick = _inventoryObject.GetComponent<objectToPick>();
        inventoryObject = _inventoryObject.transform;
        myArrayListInventory[myObjectToPick.positionInInventory] = _inventoryObject;

        inventoryObject.transform.position = inventoryPoint.position;
        inventoryObject.transform.rotation = inventoryPoint.rotation;
        inventoryObject.parent = transform;
        inventoryObject.BroadcastMessage("fcInHand", 1);
        inventoryObject.BroadcastMessage("fcSetObjectIDToPlayerInventory");
        fcSelectInInventory();
    }

    public void fcSetHoldPoint(Transform _holdPoint)
    {
        if (inventoryObject != null)
        {
            inventoryObject.transform.position = _holdPoint.position;
            inventoryObject.transform.rotation = _holdPoint.rotation;
        }
    }

    /// <summary>
    /// Places the held item only when the list is not empty, no switch is running and the item is
    /// among the destination's accepted objects. The destination gets fcUseObject with the item
    /// before the item leaves the list.
    /// </summary>
    public void fcUnParentObjectAndSetDes(Transform _desTransform)
    {
        if ((myArrayListInventory.Count > 0) && (!switchingInventoryObject) && (inventoryObject != null) && (fcIsInventoryObjectInArray()))
        {
            switchingInventoryObject = true;
            inventoryObject.BroadcastMessage("fcUnparentObject");
            _desTransform.BroadcastMessage("fcUseObject", inventoryObject);
            inventoryHand = 0;
            inventoryObject.BroadcastMessage("fcInHand", inventoryHand);
            fcPutObjectOut();
        }
    }

    public void fcSetInventoryObjectID(Transform _id)
    {
        inventoryObject = _id;
    }

    public void fcSetDesObjectID(Transform _id)
    {
        objectDesPlace = _id;
    }

    public void fcPossibleDestObjects(Transform[] _objectsArray)
    {
        possibleObjectsToPlace = new Transform[_objectsArray.Length];
        possibleObjectsToPlace = _objectsArray;
    }

    public bool fcIsInventoryObjectInArray()
    {
        // An empty accepted list falls back to the single objectDesPlace, and that one-element
        // array stays for later calls.
        if (possibleObjectsToPlace.Length == 0)
        {
            possibleObjectsToPlace = new Transform[1];
            possibleObjectsToPlace[0] = objectDesPlace;
        }
        for (int i = 0; i < possibleObjectsToPlace.Length; i++)
        {
            if (inventoryObject == possibleObjectsToPlace[i])
            {
                return true;
            }
        }
        return false;
    }

    public void fcPutAwayObjectFromInventory()
    {
        // A press during a switch is ignored, as the held item is not settled yet.
        if (myArrayListInventory.Count > 0 && !switchingInventoryObject)
        {
            // A value of 0, set through fcCanPutObjectDown, blocks putting the item down.
            if (canPutObjectDown == 1)
            {
                switchingInventoryObject = true;
                fcPutItDown();
            }
        }
    }

    void fcPutItDown()
    {
        if (myArrayListInventory.Count > 0)
        {
            inventoryHand = 0;
            inventoryObject.BroadcastMessage("fcInHand", inventoryHand);
            inventoryObject.BroadcastMessage("fcUnparentObjectPutobjectAway");
            fcPutObjectOut();
        }
    }

    public void hideInventoryGUI()
    {
        inventoryObjectNameForward = string.Empty;
        inventoryObjectNameMiddle = string.Empty;
        inventoryObjectNameBackward = string.Empty;
        myMainUIcontroll.fcSetInventoryText(inventoryObjectNameForward, inventoryObjectNameMiddle, inventoryObjectNameBackward);
    }

    void fcCanPutObjectDown(int _down)
    {
        canPutObjectDown = _down;
    }

    /// <summary>
    /// Keys join scene name, save point and field name; scene Level1 and point A give
    /// Level1AinventoryCount.
    /// </summary>
    void fcSaveGame(string _point)
    {
        savedPoint = _point;
        inventoryCount = myArrayListInventory.Count;
        PlayerPrefs.SetInt(Application.loadedLevelName + _point + "inventoryCount", inventoryCount);
        PlayerPrefs.SetInt(Application.loadedLevelName + _point + "inventoryIndex", inventoryIndex);
        // Each item then saves its own state under the same point.
        StartCoroutine(fcSaveInventoryObjects());
    }

    IEnumerator fcSaveInventoryObjects()
    {
        // switchingInventoryObject is set and cleared in the same frame, before the only yield.
        if (myArrayListInventory.Count > 0)
        {
            switchingInventoryObject = true;
            for (int i = 0; i < myArrayListInventory.Count; i++)
            {
                myArrayListInventory[i].gameObject.SetActive(true);
                myObjectToPick = myArrayListInventory[i].GetComponent<objectToPick>();
                myObjectToPick.fcSavedFromInventory(savedPoint);
                myArrayListInventory[i].gameObject.SetActive(false);
            }
            switchingInventoryObject = false;
            fcSelectInInventory();
            yield return new WaitForSeconds(0.001f);
        }
    }

    /// <summary>
    /// Only sizes the list with null slots and restores the index; the items themselves arrive
    /// later through fcLoadInventory.
    /// </summary>
    void fcLoadGame(string _point)
    {
        inventoryCount = PlayerPrefs.GetInt(Application.loadedLevelName + _point + "inventoryCount", 0);
        inventoryIndex = PlayerPrefs.GetInt(Application.loadedLevelName + _point + "inventoryIndex", 0);
        for (int i = 0; i < inventoryCount; i++)
        {
            myArrayListInventory.Add(null);
        }
    }
}
