/*
 * Animates a powered slope: while flickering, each frame one random value drives the colour lerp
 * of every configured material and the intensity of every reflection probe, and FixedUpdate
 * advances texture offsets along y. Turning flicker on loops the damage-area particles; turning it
 * off restores full colour and intensity and stops them. Start prepares the materials and begins
 * in the unstable, flickering state.
 */
using UnityEngine;

public class PowerSlope : MonoBehaviour
{
    [System.Serializable]
    public class matProperty
    {
        public int orderInLayer;
        public Renderer oRenderer;
        public Vector4 oriColor = Color.gray;
        public Vector4 minColor = Color.black;
        public string colorType = "_Color";
        /// <summary>
        /// Must run before setColorByLerp: it captures the material's current colour and builds
        /// minColor with the same RGB and the configured alpha, so the lerp changes alpha only.
        /// With original alpha 1, minColor.w 0.2 and value 0.5, alpha becomes 0.6.
        /// </summary>
        public void Initiate()
        {
            oriColor = oRenderer.material.GetColor(colorType);
            minColor = new Vector4(oriColor.x, oriColor.y, oriColor.z, minColor.w);
            oRenderer.sortingOrder = orderInLayer;
        }

        public void setColorByLerp(float newL)
        {
            oRenderer.material.SetColor(colorType, Color.Lerp(minColor, oriColor, newL));
        }

    }

    public MakeParticlesEmit damageArea;
    public MakeParticlesEmit powerSlopeEffects;
    public bool isFlickering = true;
    public Renderer[] mRenderer = new Renderer[0];
    public string[] mRendererType = new string[0];
    public float matMainEnergySpeed = 0.01f;
    public matProperty[] matAll = new matProperty[0];
    public ReflectionProbe[] reflections = new ReflectionProbe[0];

    void Start()
    {
        for (int i = 0; i < matAll.Length; i++)
        {
            matAll[i].Initiate();
        }
        setPowerUnstable();
        powerSlopeEffects.emitLoop();
    }

    void Update()
    {
        // Nothing changes while time is stopped.
        if (Time.deltaTime == 0 || Time.timeScale == 0)
        {
            return;
        }
        if (isFlickering)
        {
            float newLerp = UnityEngine.Random.value;
            setNewColorsToMats(newLerp);
            setReflectionsIntensity(Mathf.Lerp(0.5f, 1.0f, newLerp));
        }
    }

    void FixedUpdate()
    {
        for (int i = 0; i < mRenderer.Length; i++)
        {
            // mRendererType[i] names the texture property of mRenderer[i], so the arrays pair by
            // index; speed 0.01 at a 0.02 s fixed step adds 0.0002 per step.
            mRenderer[i].material.SetTextureOffset(mRendererType[i], mRenderer[i].material.GetTextureOffset(mRendererType[i]) + new Vector2(0, matMainEnergySpeed * Time.fixedDeltaTime));
        }
    }

    void setNewColorsToMats(float newLerp)
    {
        for (int i = 0; i < matAll.Length; i++)
        {
            matAll[i].setColorByLerp(newLerp);
        }
    }

    void setReflectionsIntensity(float value)
    {
        for (int i = 0; i < reflections.Length; i++)
        {
            reflections[i].intensity = value;
        }
    }

    public void setFlickeringOn()
    {
        isFlickering = true;
        damageArea.emitLoop();
    }
    public void setFlickeringOff()
    {
        isFlickering = false;
        setNewColorsToMats(1);
        setReflectionsIntensity(1);
        damageArea.stopEmit();
    }

    public void setPowerStabile()
    {
        setFlickeringOff();
    }
    public void setPowerUnstable()
    {
        setFlickeringOn();
    }
}
