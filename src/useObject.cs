/*
 * A placement spot that accepts one of the items in objectFromInventoryForPlace. While the player
 * is in its trigger and the spot is interactive and free, it shows a button that faces the
 * player's head, and fcPutObject asks the player's inventory, by broadcast messages, to hand over
 * the held item. The inventory answers with fcUseObject, which parents the item at
 * destinationPoint, records its index in the accepted list, plays a sound and notifies
 * onObjectOnPlace. Save and load keep whether an item is placed and which one, keyed by scene,
 * saveRoot local position and save point.
 */
using UnityEngine;
using System.Xml.Serialization;

public class useObject : MonoBehaviour
{
    public Transform inventoryObject;
    public Transform[] objectFromInventoryForPlace;
    public Transform objectToUse;
    public int objectToUseIndexInArray;
    public Transform destinationPoint;
    public GameObject player;
    public GameObject button;
    public int canPutObject;
    public int destinationPlaceIsInteractive;
    public int objectOnPlace;
    public AudioSource sound;
    public Transform playerHead;
    public GameObject onObjectOnPlace;
    public Color gizmoColor;
    public string idX;
    public string idY;
    public string idZ;
    public Transform saveRoot;
    public string saveRootChildIndentifer;

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawCube(destinationPoint.position, new Vector3(0.02f, 0.02f, 0.02f));
        if (inventoryObject != null)
        {
            Gizmos.DrawLine(transform.position, inventoryObject.position);
        }
        Gizmos.DrawIcon(transform.position + new Vector3(0, 0.5f, 0), "tick.png", false);
    }

    void Awake()
    {
        // The saveRoot local position, as text, keeps save keys apart between spots in one scene;
        // spots that share a saveRoot are told apart by saveRootChildIndentifer.
        idX = saveRoot.localPosition.x.ToString();
        idY = saveRoot.localPosition.y.ToString();
        idZ = saveRoot.localPosition.z.ToString();
    }

    void Start()
    {
        button.SetActive(false);
        playerHead = GameObject.FindWithTag("MainCamera").transform;
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the button turned toward the camera while it can be used.
        if (canPutObject == 1)
        {
            button.transform.LookAt(playerHead);
        }
    }

    /// <summary>
    /// Reached from playerHandInventory.fcUnParentObjectAndSetDes, which passes the item being
    /// placed.
    /// </summary>
    void fcUseObject(Transform _objectToUse)
    {
        inventoryObject = _objectToUse;
        fcFindIndexOfObjectInArray();
        button.SetActive(false);
        objectToUse = _objectToUse;
        // The item is told it is on place before it is parented and moved.
        objectToUse.SendMessage("fcObjectOnPlace", 1);
        objectToUse.parent = destinationPoint;
        objectToUse.transform.position = destinationPoint.position;
        objectToUse.transform.rotation = destinationPoint.rotation;
        // With objectOnPlace at 1, entering the trigger no longer shows the button.
        objectOnPlace = 1;
        sound.Play();

        if (onObjectOnPlace != null)
        {
            onObjectOnPlace.SendMessage("fcExucuteFunctions");
        }
        if (objectToUse != null)
        {
            objectToUse.SendMessage("fcMakeButtonInteractive", 1);
        }

    }

    /// <summary>
    /// If the item is not in the list, the index keeps its previous value, which is 0 by default.
    /// </summary>
    void fcFindIndexOfObjectInArray()
    {
        for (int i = 0; i < objectFromInventoryForPlace.Length; i++)
        {
            if (inventoryObject == objectFromInventoryForPlace[i])
            {
                objectToUseIndexInArray = i;
                break;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && (destinationPlaceIsInteractive == 1) && (objectOnPlace == 0))
        {
            canPutObject = 1;
            button.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Leaving hides the button even when the spot is already occupied.
        if (other.CompareTag("Player") && (destinationPlaceIsInteractive == 1))
        {
            canPutObject = 0;
            button.SetActive(false);
        }
    }

    /// <summary>
    /// The order matters: fcUnParentObjectAndSetDes checks the held item against objectDesPlace and
    /// possibleObjectsToPlace, which the first two messages set. So the held item must be one of
    /// objectFromInventoryForPlace or, when that list is empty, equal inventoryObject.
    /// </summary>
    public void fcPutObject()
    {
        if (canPutObject == 1)
        {
            player.BroadcastMessage("fcSetDesObjectID", inventoryObject);
            player.BroadcastMessage("fcPossibleDestObjects", objectFromInventoryForPlace);
            player.BroadcastMessage("fcUnParentObjectAndSetDes", transform);
        }
    }

    void fcMakeDestinationPlaceIsInteractive(int _active)
    {
        destinationPlaceIsInteractive = _active;
        // An occupied spot shows no button, as on trigger enter.
        if (destinationPlaceIsInteractive == 1 && objectOnPlace == 0)
        {
            button.SetActive(true);
            canPutObject = 1;
        }
    }

    /// <summary>
    /// Places inventoryObject directly, bypassing the player's inventory. inventoryObject must
    /// already be set; its index is kept for the save, as fcUseObject keeps it.
    /// </summary>
    public void fcAttachObjectOnPlace()
    {
        fcFindIndexOfObjectInArray();
        button.SetActive(false);
        objectOnPlace = 1;
        destinationPlaceIsInteractive = 0;
        inventoryObject.parent = destinationPoint;
        inventoryObject.transform.position = destinationPoint.position;
        inventoryObject.transform.rotation = destinationPoint.rotation;
        inventoryObject.SendMessage("fcMakeButtonInteractive", 1);
        inventoryObject.SendMessage("atachtObjectOnPlace");
    }

    void fcSetPlayerHead(Transform _head)
    {
        playerHead = _head;
    }

    /// <summary>
    /// Keys join the scene name, the saveRoot position text, the save point, a field name and
    /// saveRootChildIndentifer.
    /// </summary>
    void fcSaveGame(string _point)
    {
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + idZ + _point + "objectOnPlace" + saveRootChildIndentifer, objectOnPlace);
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + idZ + _point + "objectToUseIndexInArrayData" + saveRootChildIndentifer, objectToUseIndexInArray);
    }

    void fcLoadGame(string _point)
    {
        // With an item placed, the stored index picks it from objectFromInventoryForPlace; with an
        // empty list, inventoryObject must already be set.
        objectOnPlace = PlayerPrefs.GetInt(Application.loadedLevelName+idX+idY+idZ + _point + "objectOnPlace"+saveRootChildIndentifer, 0);
        if (objectOnPlace == 1)
        {
            button.SetActive(false);
            objectToUseIndexInArray = PlayerPrefs.GetInt(Application.loadedLevelName+idX+idY+idZ + _point + "objectToUseIndexInArrayData"+saveRootChildIndentifer, 0);
            if (objectFromInventoryForPlace.Length > 0)
            {
                inventoryObject = objectFromInventoryForPlace[objectToUseIndexInArray];
            }
            // Only the transform is restored: unlike fcUseObject, this sends no fcObjectOnPlace,
            // plays no sound and does not notify onObjectOnPlace.
            inventoryObject.parent = destinationPoint;
            inventoryObject.transform.position = destinationPoint.position;
            inventoryObject.transform.rotation = destinationPoint.rotation;
        }
    }
}
