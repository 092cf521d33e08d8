/*
 * Runs a code-entry panel: pressed add buttons fill the btnFinal slots in order, and once every
 * slot holds one the code is checked. A wrong code plays the error sound and calls removeBtnError
 * on each slot. A correct one marks the panel done, turns off the add buttons, sends
 * fcExucuteFunctions to each onCodeCorrectT target and hides the apply button. The done flag goes
 * to PlayerPrefs, and loading a done panel rebuilds that finished state without sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCodeInput : MonoBehaviour
{
    public bool isDone;
    public GraphicRaycaster gRaycaster;
    public Text textScreenHeadLine;


    private CodeInputAdd[] btnsAdd;

    public CodeInputApply btnApply;
    public CodeInputRemove[] btnFinal = new CodeInputRemove [0];
    public PlayAudio soundError;
    public PlayAudio soundCorrect;
    public Transform[] onCodeCorrectT = new Transform[0];

    private string idX = string.Empty;
    private string idY = string.Empty;
	
    void Awake()
    {
        idX = transform.localPosition.x.ToString(string.Empty);
        idY = transform.localPosition.y.ToString(string.Empty);
    }

    /// <summary>
    /// The broadcast hands this panel to each component with setPanelCodeInput on this object or
    /// its children. btnsAdd is filled here, so Start must have run before fcLoadGame restores a
    /// done state.
    /// </summary>
    void Start()
    {
        textScreenHeadLine.text =  ltLoad.ltl.fcGT("ui_circuit_bypass");

        transform.BroadcastMessage("setPanelCodeInput", this,SendMessageOptions.DontRequireReceiver);

        btnsAdd = gameObject.GetComponentsInChildren<CodeInputAdd>();    
    }

    /// <summary>
    /// Matches each slot to the add button whose btnID equals the slot's idRequired and copies that
    /// button's imgCorrect sprite and rotation, showing the solved code without checking it.
    /// </summary>
    void applyStartValue()
    {
        if(isDone)
        {

            for(int i = 0; i < btnFinal.Length;i++)
            {
                    int currTempID = btnFinal[i].idRequired;
                    btnFinal[i].isDone = isDone;
                    btnFinal[i].btnImage.enabled = true;

                    for(int n = 0; n < btnsAdd.Length;n++)
                    {
                        if(btnsAdd[n].btnID == currTempID)
                        {
                            btnFinal[i].btnImage.sprite = btnsAdd[n].imgCorrect;
                            btnFinal[i].btnImage.transform.rotation = btnsAdd[n].transform.rotation;
                        }
                    }
            }

            for(int n = 0; n < btnsAdd.Length;n++)
            {
                    btnsAdd[n].turnOffAdd();
            }

            for(int i = 0; i < onCodeCorrectT.Length; i++)
            {
                onCodeCorrectT[i].SendMessage("fcExucuteFunctions",SendMessageOptions.DontRequireReceiver);
            }
            btnApply.gameObject.SetActive(false);

        }
    }

    public void addFinalBtn(CodeInputAdd btnAdd)
    {
        // Fills the first empty slot; when none is empty the button is not placed, yet the count
        // below still triggers a check.
        for(int i = 0; i < btnFinal.Length; i++)
        {
            if(btnFinal[i].isEmpty)
            {
                btnFinal[i].addBtn(btnAdd);
                break;
            }
        }
        // Example: with three slots and two filled, the third press brings the count to 3 and runs
        // checkCode. With no slots at all, 0 matches and the empty code passes.
        int isFull = 0;
        for(int i = 0; i < btnFinal.Length; i++)
        {
            if(!btnFinal[i].isEmpty)
            {
                isFull++;
            }
        }
        // The check runs once every slot in btnFinal is filled.
        if(isFull == btnFinal.Length){
            checkCode();
        }
    }

    public void checkCode()
    {
        // After a correct code or a load of a done state, further checks are ignored, so
        // fOnCodeCorrect cannot run a second time.
        if(isDone)return;
        if(isCodeCorrect())
        {
            fOnCodeCorrect();
        }
        else
        {
            soundError.enableAudio();
            for(int i = 0; i < btnFinal.Length;i++)
            {
                btnFinal[i].removeBtnError();
            }
        }
    }

    public void fOnCodeCorrect()
    {
        isDone = true;

        soundCorrect.enableAudio();
        for(int i = 0; i < btnFinal.Length; i++)
        {
            btnFinal[i].uiIsCorrect();
        }

        for(int i = 0; i < btnsAdd.Length;i++)
        {
            btnsAdd[i].turnOffAdd();
        }

        for(int i = 0; i < onCodeCorrectT.Length; i++)
        {
            onCodeCorrectT[i].SendMessage("fcExucuteFunctions",SendMessageOptions.DontRequireReceiver);
        }

        btnApply.gameObject.SetActive(false);
    }

    public bool isCodeCorrect()
    {
        // Fails on the first empty slot or the first slot whose own checkCode rejects it; an empty
        // btnFinal returns true.
        for(int i = 0; i < btnFinal.Length;i++)
        {
            if(!btnFinal[i].isEmpty)
            {
                if(!btnFinal[i].checkCode())
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public void clearAll()
    {
    	for (int i = 0; i < btnFinal.Length; i++)
    	{
    		btnFinal[i].removeBtn();
    	}
    }

    /// <summary>
    /// Besides toggling raycasts, broadcasts interactionOn or interactionOff to this object and its
    /// children, so a DeviceControll among them is unlocked or locked.
    /// </summary>
    public void setObjectActive(bool value)
    {
        gRaycaster.enabled = value;

        if (value)
        {
            transform.BroadcastMessage("interactionOn", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            transform.BroadcastMessage("interactionOff", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void fcSaveGame(string _point)
    {
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "done", boolToInt(isDone));
    }

    public void fcLoadGame(string _point)
    {
        isDone = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "done", boolToInt(isDone)));
        applyStartValue();
    }



    int boolToInt(bool value)
    {
        if(value)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    bool intToBool(int value)
    {
        if (value == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.2f, 0.4f, 1, 1);
        for(int i = 0; i < onCodeCorrectT.Length; i++)
        {
            if(onCodeCorrectT[i])
            {
                Gizmos.DrawLine(transform.position, onCodeCorrectT[i].position);
            }
        }
    }
}
