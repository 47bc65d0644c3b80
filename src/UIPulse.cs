/*
 * Makes a UI element pulse: Update grows or shrinks its scale by 0.3 per second, and the _Pulse
 * coroutine reverses direction once the x scale rises 0.1 above the scale captured in Awake or
 * drops below it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIPulse : MonoBehaviour
{
    RectTransform _rect;
    float _direction = 1;
    Vector3 _defaultSize = Vector3.one;
    float speed = 0.3f;

    void Awake ()
	{
        _rect = GetComponent<RectTransform>();
        _defaultSize = _rect.localScale;
	}

    /// <summary>
    /// Restarts the coroutine on each enable, because disabling the object stops its coroutines.
    /// </summary>
    void OnEnable()
    {
        _direction = 1;
        StopAllCoroutines();
        StartCoroutine(_Pulse());
    }

    void Update()
    {
        _rect.localScale += Vector3.one * Time.deltaTime * _direction * speed;
    }

    IEnumerator _Pulse()
    {
        while (true)
        {
            if (_rect.localScale.x > _defaultSize.x + 0.1f) {
                _direction = -1;
            }

            if (_rect.localScale.x < _defaultSize.x) {
                _direction = 1;
            }

            yield return null;
        }
    }
}
