/*
 * Toggles the linked generator when a collider whose tag is in reactTags enters this trigger.
 */
using UnityEngine;

public class OnCollisionBtn : MonoBehaviour
{
    public GeneratorSmall generator;
    public string[] reactTags = new string[0];

    void OnTriggerEnter(Collider hit)
    {
        // With an empty reactTags the loop never runs, so any collider toggles it.
        for (int i = 0; i < reactTags.Length; i++)
        {
            if (reactTags[i] == hit.transform.tag)
            {
                break;
            }
            else
            {
                if (i == reactTags.Length - 1)
                {
                    return;
                }
            }
        }

        if (generator)
        {
            generator.btnGeneratorOnOff();
        }
    }
}
