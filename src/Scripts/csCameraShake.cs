/*
 * Turning the shake on saves the current local position as the rest point. Each frame, the object
 * moves to a random x and y offset of up to _power from that point. Turning it off puts the object
 * back.
 */
using UnityEngine;

/// <summary>
/// Shakes its object around where it stood while ShakeEnabled.
/// </summary>
public class csCameraShake : MonoBehaviour
{
    public float _power = 2f;

    private bool _shakeEnabled = false;
    private Vector3 _basePos;

    public bool ShakeEnabled
    {
        get { return _shakeEnabled; }
        set
        {
            // Only actual changes of state act, so setting true twice does not overwrite the rest
            // point with a shaken position.
            if (value && !_shakeEnabled)
            {
                _basePos = transform.localPosition;
            }
            else if (!value && _shakeEnabled)
            {
                transform.localPosition = _basePos;
            }
            _shakeEnabled = value;
        }
    }

    private void Update()
    {
        if (_shakeEnabled)
        {
            transform.localPosition = _basePos + new Vector3(Random.Range(-_power, _power), Random.Range(-_power, _power), 0f);
        }
    }
}
