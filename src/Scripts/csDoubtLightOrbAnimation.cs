using System.Collections;
using UnityEngine;

/// <summary>
/// The light orb of a right doubt (prefab Prefabs/Story/Animation/DoubtLightOrb); ends and goes after its time.
/// </summary>
public class csDoubtLightOrbAnimation : MonoBehaviour
{
    public delegate void LightOrbAnimationEnd();

    public event LightOrbAnimationEnd evLightOrbAnimationEnd;

    public float _duration = 1f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(_duration);
        if (evLightOrbAnimationEnd != null)
        {
            evLightOrbAnimationEnd();
        }
        Destroy(gameObject);
    }
}
