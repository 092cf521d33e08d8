/*
 * Drives a device panel from an energy count: each energy change reruns updatePanelGUI, which sets
 * currStatus, shows or hides the initialization and control screens and rewrites the status texts.
 * When energy rises above zero while the status is Off, a coroutine shows two timed messages
 * before opening the controls and rerunning the same logic. The start button cycles the device
 * through start, pause and resume, each step sending fcExucuteFunctions to its own transform, with
 * start and resume allowed only while currStatus is ReadyToUse. The active, done, paused and
 * missing flags go to PlayerPrefs under keys built from the level name and local position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class DeviceControll : MonoBehaviour
{
    public DeviceStatus currStatus;
    public Transform deviceToActive;

    public Transform devicePause;
    public Transform deviceResume;

    public int currEnergyCount;
    public int requiredEnergyCount = 1;
    /// <summary>
    /// Starts true, so setDeviceEnoughPower stops at EnoughPower and never reaches ReadyToUse until
    /// connectDevice clears it or a load restores it.
    /// </summary>
    public bool isDeviceMissing = true;

    private bool isDeviceActive = false;
    private bool isDevicePaused = false;
    private bool isDeviceDone = false;

    public Transform screenInitialization;
    public Transform screenControlls;
    public Transform btnStart;

    public Text initText;
    public Text energyStatusText;
    public Text deviceStatusText;
    public Text startDeviceBtnText;

    /// <summary>
    /// Starts locked; btnDeviceControll drops presses until interactionOn is called.
    /// </summary>
    private bool isLocked = true;

    //text
    string textEnergyStatus = "EnergyStat_s";
    string textMissingDevice = "Missing_d3vice";
    string textEnergyValueLow = "l_w";
    string textEnergyValueEnough = "eno_gh";
    string textInit = "INI SYSTEM F_NCTIONS";
    string textRestoring = "RES INTERF4CE";
    string textBtnStart = "St4rt";
    string textBtnStop = "Stop";
    string textBtnContinue = "Continu3";
    string textDeviceStatus = "D3vice status:";
    string textDeviceReady = "RE4DY";
    string textDeviceWorking = "WORK1NG";
    string textDevicePaused = "P4USED";
    string textDeviceFinnished = "Finnish3d";

    /// <summary>
    /// Local x and y as text, set in Awake and placed in every PlayerPrefs key, so the keys depend
    /// on where this object sits.
    /// </summary>
    private string idX = string.Empty;
    private string idY = string.Empty;

    void Awake()
    {
        idX = transform.localPosition.x.ToString(string.Empty);
        idY = transform.localPosition.y.ToString(string.Empty);
    }


    void applyStartValue()
    {

        loadLocalizationText();
        updatePanelGUI();
    }

    public void btnDeviceControll()
    {
            // fcLaser has no lock check of its own, so calling it directly skips this guard.
            if(isLocked)return;
            fcLaser();
    }

    public void fcLaser()
    {
        // An inactive device can only be started, and an active one toggles between pause and
        // resume. Start and resume do nothing unless currStatus is ReadyToUse, but the button text
        // below is refreshed either way.
        if(!isDeviceActive)
        {
            startDevice();
        }
        else if(isDevicePaused)
        {
            resumeDevice();
        }
        else if(!isDevicePaused)
        {
            pauseDevice();
        }
        updateBtnStartText();
    }
	
    void startDevice()
    {
        if(currStatus == DeviceStatus.ReadyToUse)
        { 
             isDeviceActive = true;
             deviceToActive.SendMessage("fcExucuteFunctions"); 
        }
      
    }

    void pauseDevice()
    {
        // Pausing is a no-op for a device that was never started, so switchScreenOff and
        // setDeviceHasLowPower can call it unconditionally.
        if(!isDeviceActive)return;
        isDevicePaused = true;
        devicePause.SendMessage("fcExucuteFunctions"); 
    }

    void resumeDevice()
    {
        if(!isDeviceActive)
        {
            return;
        }
        // Resuming needs ReadyToUse again, so after low power the device stays paused until energy
        // reaches requiredEnergyCount and the device is connected.
        if(currStatus == DeviceStatus.ReadyToUse)
        {
            isDevicePaused = false;
            deviceResume.SendMessage("fcExucuteFunctions");
        }
    }
   
    /// <summary>
    /// Example with requiredEnergyCount 2: from Off, energy 1 starts the initialization coroutine;
    /// when it ends, status is NotReady and the rerun takes the low-power branch; a second unit
    /// then gives EnoughPower, and ReadyToUse if connected.
    /// </summary>
    void updatePanelGUI()
    {
        if(currEnergyCount == 0)
        {
            currStatus = DeviceStatus.Off;
            switchScreenOff();
        }
        else if (currEnergyCount > 0)
        {
            // While the coroutine runs currStatus is Initialization, not Off, so further energy
            // changes take the power branches rather than starting a second coroutine.
            if (currStatus == DeviceStatus.Off)
            { //start init
                StartCoroutine(startInitializationScreen());
            }
            else if (currEnergyCount >= requiredEnergyCount)
            {
                setDeviceEnoughPower();
            }
            else if (currEnergyCount < requiredEnergyCount)
            {
                setDeviceHasLowPower();
            }
        }

        updateBtnStartText();
    }

    void switchScreenOff()
    {
        screenInitialization.gameObject.SetActive(false);
        screenControlls.gameObject.SetActive(false);
        pauseDevice();
    }

    void deviceControllsOn()
    {
        screenControlls.gameObject.SetActive(true);
    }

    public void connectDevice()
    {
        isDeviceMissing = false;
        updatePanelGUI();
    }

    void setDeviceMissing()
    {
        deviceStatusText.text = textDeviceStatus + "  " + textMissingDevice;
        deviceStatusText.color = Color.red;
    }

    void setDeviceHasLowPower()
    {
        currStatus = DeviceStatus.LowPower;
        energyStatusText.text = textEnergyStatus + " " + textEnergyValueLow;
        energyStatusText.color = Color.red;
        pauseDevice();
    }

    void setDeviceEnoughPower()
    {
        currStatus = DeviceStatus.EnoughPower;
        energyStatusText.text = textEnergyStatus + " " + textEnergyValueEnough;
        energyStatusText.color = Color.green;

        // A missing device stays at EnoughPower, which the start and resume checks reject.
        if (!isDeviceMissing)
        {
            setDeviceReadyToUse();
        }
    }

    void setDeviceReadyToUse()
    {
        currStatus = DeviceStatus.ReadyToUse;
        energyStatusText.text = textEnergyStatus + " " + textEnergyValueEnough;
        energyStatusText.color = Color.green;
    }

	
    /// <summary>
    /// Each five-second wait is followed by a zero-energy check that ends the sequence; by then the
    /// Off branch of updatePanelGUI has already hidden both screens, so the controls are not
    /// reopened.
    /// </summary>
    IEnumerator startInitializationScreen()
    {
        currStatus = DeviceStatus.Initialization;
        screenInitialization.gameObject.SetActive(true);
        initText.text = textInit;

        yield return new WaitForSeconds(5.0f);
        if (currEnergyCount == 0) yield break;

        initText.text = textRestoring;
        yield return new WaitForSeconds(5.0f);

        if(currEnergyCount == 0)yield break;

        screenInitialization.gameObject.SetActive(false);
        screenControlls.gameObject.SetActive(true);

        // NotReady is neither Off nor a power state, so the rerun below picks the low or enough
        // power branch.
        currStatus = DeviceStatus.NotReady;
        updatePanelGUI();
    }

    public void interactionOn()
    {
        isLocked = false;
    }

    public void interactionOff()
    {
        isLocked = true;
    }

    void loadLocalizationText()
    {
        //text
        textInit = ltLoad.ltl.fcGT("ui_sys_init");
        textRestoring = ltLoad.ltl.fcGT("ui_sys_rest_interface");
        textEnergyStatus = ltLoad.ltl.fcGT("ui_energy_status");
        textEnergyValueLow = ltLoad.ltl.fcGT("ui_energy_value_low");
        textEnergyValueEnough = ltLoad.ltl.fcGT("ui_energy_enough");
        textBtnStart = ltLoad.ltl.fcGT("ui_laser_start");
        textBtnStop = ltLoad.ltl.fcGT("ui_laser_stop");
        textBtnContinue = ltLoad.ltl.fcGT("ui_laser_continue");
        textDeviceStatus = ltLoad.ltl.fcGT("ui_device_status");
        textDeviceReady = ltLoad.ltl.fcGT("ui_device_ready");
        textDeviceWorking = ltLoad.ltl.fcGT("ui_device_working");
        textDevicePaused = ltLoad.ltl.fcGT("ui_device_pause");
        textDeviceFinnished = ltLoad.ltl.fcGT("ui_device_finnished");
        textMissingDevice = ltLoad.ltl.fcGT("ui_device_missing");
    }

    void updateBtnStartText()
    {
        // Branches are checked in priority order: missing, not started, done, paused, working. For
        // example an active device that is both done and paused hides the start button and shows
        // the finished text, while an unstarted device never shows it.
        if(isDeviceMissing)
        {
            setDeviceMissing();
            startDeviceBtnText.text = textBtnStart;
        }
        else if (!isDeviceActive)
        {
            startDeviceBtnText.text = textBtnStart;
            deviceStatusText.text = textDeviceStatus  + "  " + textDeviceReady;
            deviceStatusText.color = Color.white;
        }
        else if(isDeviceDone)
        {
            btnStart.gameObject.SetActive(false);
            deviceStatusText.text = textDeviceStatus + "  " + textDeviceFinnished;
        }
        else if(isDevicePaused)
        {
            startDeviceBtnText.text = textBtnContinue;
            deviceStatusText.text = textDeviceStatus + "  " + textDevicePaused;
        }
        else
        {
            startDeviceBtnText.text = textBtnStop;
            deviceStatusText.text = textDeviceStatus + "  " + textDeviceWorking;
        }
    }

    public void setIsDeviceDone()
    {
        isDeviceDone = true;
        updatePanelGUI();
    }

    public void addEnergy1()
    {
        currEnergyCount++;
        updatePanelGUI();
    }
    public void removeEnergy1()
    {
        currEnergyCount--;
        updatePanelGUI();
    }

    /// <summary>
    /// Keys are level name + idX + idY + _point + suffix; in a level named Lab, at position (3, 1)
    /// with point cp1, the active flag is stored as 1 or 0 under Lab31cp1active.
    /// </summary>
    public void fcSaveGame(string _point)
    {
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "active", boolToInt(isDeviceActive));
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "done", boolToInt(isDeviceDone));
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "paused", boolToInt(isDevicePaused));
        PlayerPrefs.SetInt(Application.loadedLevelName + idX + idY + _point + "missing", boolToInt(isDeviceMissing));
    }

    public void fcLoadGame(string _point)
    {

        // Each read passes the current value as the default, so a missing key leaves that flag as
        // it is.
        isDeviceActive = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "active", boolToInt(isDeviceActive)));
        isDeviceDone = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "done", boolToInt(isDeviceDone)));
        isDevicePaused = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "paused", boolToInt(isDevicePaused)));
        isDeviceMissing = intToBool(PlayerPrefs.GetInt(Application.loadedLevelName + idX + idY + _point + "missing", boolToInt(isDeviceMissing)));

        // applyStartValue replaces the placeholder texts with localized ones and then reruns the
        // status logic, which shows them.
        applyStartValue();
    }

    int boolToInt(bool value)
    {
        if (value)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Only exactly 1 reads as true; any other stored integer reads as false.
    /// </summary>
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
}
